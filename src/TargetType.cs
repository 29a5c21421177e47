/// <summary>
/// Three TargetType values, t1 to t3, valued 0 to 2.
/// </summary>
public enum TargetType
{
	t1, t2, t3
}
