/// <summary>
/// Two match filters, all and played, with all as default 0.
/// </summary>
public enum MatchFindType
{
	all, played
}
