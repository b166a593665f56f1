/*
 * A title-and-message dialog whose type is always Dismiss.
 */
using Express.Interfaces.Dialog;

namespace Express.Services.Dialog.Parameters
{
    public class AsyncTitleMessageDismissDialogParameters : AsyncDialogParameters
    {
        /// <summary>
        /// The setter inherited from DialogParameters still compiles, but this getter ignores
        /// whatever it stores.
        /// </summary>
        public override DialogState Type { get => DialogState.Dismiss; }

        public AsyncTitleMessageDismissDialogParameters(string title, string message)
        {
            Title = title;
            Message = message;
        }

        public string Message { get; set; }
    }
}
