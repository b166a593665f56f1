/*
 * Title and dialog state shared by the dialog parameter types.
 */
using Express.Interfaces.Dialog;

namespace Express.Services.Dialog.Parameters
{
    public class DialogParameters
    {
        public string Title { get; set; }
        public virtual DialogState Type { get; set; }
    }
}
