/// <summary>
/// Five hair colours, valued 0 to 4 in declared order, black first.
/// </summary>
public enum HairColor
{
	black, Brown, light, white, yellow
}
