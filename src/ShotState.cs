/// <summary>
/// Five shot states valued 0 to 4; Out is capitalised because lowercase out is a C# keyword.
/// </summary>
public enum ShotState
{
	none, begin, shooting, goal, Out
}
