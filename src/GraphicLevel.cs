/// <summary>
/// Two graphic levels, low as 0 and the default, then high.
/// </summary>
public enum GraphicLevel
{
	low, high
}
