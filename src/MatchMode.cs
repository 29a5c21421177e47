/// <summary>
/// Five match modes valued 0 to 4; none is the default zero.
/// </summary>
public enum MatchMode
{
	none, league, tournament, friendly, hs
}
