/*
 * Adds a display duration, in milliseconds, to dialog parameters.
 */
using Express.Interfaces.Dialog;

namespace Express.Services.Dialog.Parameters
{
    public class AsyncDialogParameters : DialogParameters
    {
        public int Duration { get; set; }
    }
}
