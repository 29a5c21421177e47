/// <summary>
/// Three zones valued 0 to 2, with all as the default.
/// </summary>
public enum Zone
{
	all, europe, america
}
