/// <summary>
/// Lists event kinds, with None first so it is the default value.
/// </summary>
public enum NguiEventType
{
    None,
	onHover,
	onPress,
	onClick,
	onDoubleClick,
	onSelect,
	onDrag,
	onDrop,
	onInput,
	onSubmit,
	onTooltip,
	onSelectionChange,
}
