/*
 * Wraps an identified dialog with a settable user-dismissal flag and its own close attempt.
 */
namespace Express.Interfaces.Dialog
{
    public interface IDialogTask
    {
        bool DismissByUser { get; set; }

        string Id { get; }

        IDialog Dialog { get; }

        bool TryClose();
    }
}
