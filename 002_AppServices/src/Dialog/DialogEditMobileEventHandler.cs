/*
 * Delegate signature for the edit-mobile dialog's event.
 */
using AppServices.Dialog;

namespace AppServices.Dialog
{
	public delegate void DialogEditMobileEventHandler(object sender, DialogEditMobileEventArgs args);
}
