/// <summary>
/// Three shooter values: none by default, then human and pc.
/// </summary>
public enum Shooter
{
	none, human, pc
}
