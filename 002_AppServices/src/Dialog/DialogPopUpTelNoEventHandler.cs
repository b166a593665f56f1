/*
 * Delegate signature for the tel-no pop-up dialog's event.
 */
using AppServices.Dialog;

namespace AppServices.Dialog
{
	public delegate void DialogPopUpTelNoEventHandler(object sender, DialogPopUpTelNoEventArgs args);
}
