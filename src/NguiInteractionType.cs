/// <summary>
/// Lists interaction kinds; None is zero and therefore the default, Unknow comes last.
/// </summary>
public enum NguiInteractionType
{
	None,
	Button,
	Checkbox,
	ImageButton,
	Input,
	PopupList,
	PopupMenu,
	ScrollBar,
	Slider,
	Unknow,
}
