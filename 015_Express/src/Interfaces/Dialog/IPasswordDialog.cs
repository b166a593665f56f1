/*
 * Describes a text-entry dialog whose result comes back through a caller-supplied
 * TaskCompletionSource of string rather than a return value.
 */
using System.Threading.Tasks;

namespace Express.Interfaces.Dialog
{
    public interface IPasswordDialog : IDialog
    {
        string Title { get; set; }

        string Message { get; set; }

        string ConfirmTitle { get; set; }

        string DenyTitle { get; set; }

        SoftKeyboardType KeyboardType { get; set; }

        bool BackButtonActive { get; set; }

        /// <summary>
        /// The caller creates the completion source and awaits its Task, since Show itself returns
        /// void.
        /// </summary>
        void Show(TaskCompletionSource<string> taskCompletionSource);
    }
}
