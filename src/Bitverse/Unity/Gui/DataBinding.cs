/*
 * Declares a data-binding event handler delegate that carries only the sender object.
 */
using Bitverse.Unity.Gui;

namespace Bitverse.Unity.Gui
{
	public delegate void DataBindingEventHandler (object sender);

}
