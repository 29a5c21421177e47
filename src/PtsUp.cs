/// <summary>
/// Three PtsUp values, up, fix and down, valued 0 to 2.
/// </summary>
public enum PtsUp
{
	up, fix, down
}
