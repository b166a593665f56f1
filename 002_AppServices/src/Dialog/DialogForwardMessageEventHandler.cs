/*
 * Delegate signature for the forward-message dialog's event.
 */
using AppServices.Dialog;

namespace AppServices.Dialog
{
	public delegate void DialogForwardMessageEventHandler(object sender, DialogForwardMessageEventArgs args);
}
