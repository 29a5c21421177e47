/// <summary>
/// Enumerates account states, with none as the zero default value.
/// </summary>
public enum Account
{
	none, offline, google
}
