/// <summary>
/// Two Pointer values, ball as 0 and the default, action as 1.
/// </summary>
public enum Pointer
{
	ball, action
}
