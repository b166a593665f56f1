/*
 * Delegate signature for the SMS verification dialog's event.
 */
using AppServices.Dialog;

namespace AppServices.Dialog
{
	public delegate void DialogVerifySmsEventHandler(object sender, DialogVerifySmsEventArgs args);
}
