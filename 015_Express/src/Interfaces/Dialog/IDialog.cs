/*
 * Base contract shared by options, password and standard dialogs: a close attempt that reports
 * success as a bool.
 */
namespace Express.Interfaces.Dialog
{
    public interface IDialog
    {
        bool TryClose();
    }
}
