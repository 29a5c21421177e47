public enum MatchFindType
{
	all, played, notPlayed
}
