/// <summary>
/// Enumerates six ball touch actions, with none as the zero default.
/// </summary>
public enum BallTouchAction
{
	none, touch, stop, dribbling, startShooting, shooting
}
