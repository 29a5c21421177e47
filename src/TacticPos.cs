/// <summary>
/// Twelve TacticPos values valued 0 to 11 in declared order, GK first.
/// </summary>
public enum TacticPos
{
	GK, DC, DL, DR, MC, ML, MR, DMC, AMC, FC, FL, FR
}
