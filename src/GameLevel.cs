/// <summary>
/// Two game levels, easy then hard, valued 0 and 1 as declared.
/// </summary>
public enum GameLevel
{
	easy, hard
}
