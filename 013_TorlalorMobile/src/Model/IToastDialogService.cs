/*
 * Shows a brief toast message.
 */
namespace Torlalor.Mobile.Model
{
    public interface IToastDialogService
    {
        void Show(string message);
    }
}
