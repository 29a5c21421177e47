/// <summary>
/// Groups an active flag, a float radius and an integer direction.
/// </summary>
public struct BezierInfo
{
	public bool active;
	public float radius;
	public int direction;
}
