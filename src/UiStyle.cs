/// <summary>
/// Three user-interface style values, where None is the default value of the enum.
/// </summary>
public enum UiStyle
{
	None,
	Web,
	Mobile,
}
