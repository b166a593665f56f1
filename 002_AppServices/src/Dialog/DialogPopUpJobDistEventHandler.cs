/*
 * Delegate signature for the job-dist pop-up dialog's event.
 */
using AppServices.Dialog;

namespace AppServices.Dialog
{
	public delegate void DialogPopUpJobDistEventHandler(object sender, DialogPopUpJobDistEventArgs args);
}
