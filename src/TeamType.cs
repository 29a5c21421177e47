/// <summary>
/// Three team filters: all as the default 0, then club and national.
/// </summary>
public enum TeamType
{
	all, club, national
}
