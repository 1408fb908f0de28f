/// <summary>
/// Three play platforms, where Web is the default value of the enum.
/// </summary>
public enum e_PlayMode
{
	Web,
	Android,
	iOS,
}
