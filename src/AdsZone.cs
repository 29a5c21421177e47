/// <summary>
/// Enumerates ad zone kinds, with none as the zero default value.
/// </summary>
public enum AdsZone
{
	none, video, rewardedVideo
}
