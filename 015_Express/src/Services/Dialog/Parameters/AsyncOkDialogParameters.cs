/*
 * Parameters for a titled dialog typed Ok; an object initializer may still change the type.
 */
using Express.Interfaces.Dialog;

namespace Express.Services.Dialog.Parameters
{
    public class AsyncOkDialogParameters : AsyncDialogParameters
    {
        public AsyncOkDialogParameters(string title)
        {
            Title = title;
            Type = DialogState.Ok;
        }
    }
}
