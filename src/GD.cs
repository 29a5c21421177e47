/// <summary>
/// Enumerates ten GD values, with none as the zero default.
/// </summary>
public enum GD
{
	none, front, frontR, frontL, back, backL, backR, left, right, centre
}
