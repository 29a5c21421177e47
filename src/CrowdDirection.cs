/// <summary>
/// Enumerates two crowd direction axes, x and z, x being zero.
/// </summary>
public enum CrowdDirection
{
	x, z
}
