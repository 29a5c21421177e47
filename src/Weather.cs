/// <summary>
/// A single weather value, clear, which is also the default 0.
/// </summary>
public enum Weather
{
	clear
}
