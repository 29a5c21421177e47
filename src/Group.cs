/// <summary>
/// Groups A to H are numbered from 1 (A is 1, H is 8), so a default of 0 names no group.
/// </summary>
public enum Group
{
	A = 1, B, C, D, E, F, G, H
}
