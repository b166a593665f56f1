/*
 * Shows a progress dialog with a message and hides it.
 */
namespace Torlalor.Mobile.Model
{
    public interface IProgressDialogService
    {
        void Show(string message);
        void Hide();
    }
}
