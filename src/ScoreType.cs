/// <summary>
/// Two score types, defensive as 0 and the default, then offensive.
/// </summary>
public enum ScoreType
{
	defensive, offensive
}
