/*
 * Plays a fade on current's control, then in the completion callback fades it again and runs the
 * optional callback.
 */
using Bitverse.Unity.Gui;

public class ScenePass : BaseGUIMenu
{
	public static ScenePass current;
	
	// ------------------------------------------
	protected override void OnAwake()
	{
		current = this;
	}
	
	// ------------------------------------------
	public static void Show (NotifyEvent callback)
	{
		JQ.Fade(current.control, 0f, 1f, 1f, delegate(BitControl a) {
			JQ.Fade(current.control, 0f, 1f);
			if (callback != null) callback();
		});
	}
}
