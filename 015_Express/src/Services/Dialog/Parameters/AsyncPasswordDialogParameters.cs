/*
 * Settings for a password entry dialog. Type is never set here, and ProcessHUDService falls back
 * to translated OK and Cancel when the button titles are null.
 */
using Express.Interfaces.Dialog;

namespace Express.Services.Dialog.Parameters
{
    public class AsyncPasswordDialogParameters : AsyncDialogParameters
    {
        public SoftKeyboardType KeyboardType { get; set; }
        public string Message { get; set; }
        public string ConfirmTitle { get; set; }
        public string DenyTitle { get; set; }
        public bool DenyEnabled { get; set; }

        public AsyncPasswordDialogParameters(string title, string message, SoftKeyboardType keyboardType)
        {
            Title = title;
            Message = message;
            KeyboardType = keyboardType;
        }
    }
}
