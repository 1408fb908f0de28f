/// <summary>
/// A two-state switch with the values Off and On.
/// </summary>
public enum MobileEditorMouse
{
	Off,
	On,
}
