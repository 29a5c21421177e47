/// <summary>
/// Three skin colours valued 0 to 2, white first and default.
/// </summary>
public enum SkinColor
{
	white, dark, black
}
