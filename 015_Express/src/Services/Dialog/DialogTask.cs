/*
 * Pairs an IDialog with an id and a user-dismissal flag so the dialog can be closed through
 * IDialogTask. The generic form adds a TaskCompletionSource, which is completed with Result once
 * the dialog reports that it closed.
 */
using System.Threading.Tasks;
using Express.Interfaces.Dialog;

namespace Express.Services.Dialog
{
    internal class DialogTask : IDialogTask
    {
        public bool DismissByUser { get; set; }
        public string Id { get; set; }

        public IDialog Dialog { get; set; }

        public DialogTask( IDialog dialog, string id)
        {
            Dialog = dialog;
            Id = id;
        }

        public bool TryClose()
        {
            return Dialog.TryClose();
        }
    }

    internal class DialogTask<T> : DialogTask
    {
        public TaskCompletionSource<T> TaskCompletionSource { get; set; }

        public T Result { get; set; }

        public DialogTask( IDialog dialog, string id) : base(dialog, id)
        {
            TaskCompletionSource = new TaskCompletionSource<T>();
        }

        /// <summary>
        /// This hides the base method rather than overriding it, so only callers holding a
        /// DialogTask&lt;T&gt; reference complete the task here.
        /// </summary>
        public new bool TryClose()
        {
            if (Dialog.TryClose())
            {
                TaskCompletionSource?.TrySetResult(Result);
                return true;
            }

            return false;
        }
    }
}
