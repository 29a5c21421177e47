/// <summary>
/// Eight uniform colours valued 0 to 7, white first and default.
/// </summary>
public enum UniformColor
{
	white, black, red, blue, yellow, green, orange, purple
}
