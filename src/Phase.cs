/// <summary>
/// Nine phases valued 0 to 8 in declared order, none through champion.
/// </summary>
public enum Phase
{
	none, playoff1, playoff2, groups, roundOf16, quarterFinals, semiFinals, final, champion
}
