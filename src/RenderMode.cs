public enum RenderMode
{
	Opaque, Fade
}
