/*
 * Shows an awaitable error message and caption, optionally with a link-click callback.
 */
using System.Threading.Tasks;

namespace Torlalor.Mobile.Model
{
    public interface IErrorDialogService
    {
        Task Show(string message, string caption);
        Task Show(string message, string caption, System.Action onLinkClicked);
    }
}
