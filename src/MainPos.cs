/// <summary>
/// Four MainPos values, G to F, valued 0 to 3 in order.
/// </summary>
public enum MainPos
{
	G, D, M, F
}
