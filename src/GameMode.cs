/// <summary>
/// Five game modes valued 0 to 4, with none as the default 0.
/// </summary>
public enum GameMode
{
	none, penalty, freeKick, dribbling, shootout
}
