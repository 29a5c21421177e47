/// <summary>
/// Three NavButton values, back, next and backNext, valued 0 to 2.
/// </summary>
public enum NavButton
{
	back, next, backNext
}
