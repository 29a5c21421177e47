/// <summary>
/// The single render mode, Fade, which FadeController.Fade takes as its mode.
/// </summary>
public enum RenderMode
{
	Fade
}
