/// <summary>
/// Three GkAction values; none is 0, so a fresh field holds none.
/// </summary>
public enum GkAction
{
	none, attack, stepping
}
