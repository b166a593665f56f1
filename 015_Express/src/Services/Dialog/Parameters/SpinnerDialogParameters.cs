/*
 * Titled spinner parameters; ProcessHUDService.ShowDialog keeps the spinner up until HideDialog
 * gets its id.
 */
using Express.Interfaces.Dialog;

namespace Express.Services.Dialog.Parameters
{
    public class SpinnerDialogParameters : DialogParameters
    {
        public SpinnerDialogParameters(string title)
        {
            Title = title;
            Type = DialogState.Spinner;
        }
    }
}
