/// <summary>
/// Enumerates three values B, L and R, with B as default.
/// </summary>
public enum Foot
{
	B, L, R
}
