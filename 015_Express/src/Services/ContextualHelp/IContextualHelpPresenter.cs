/*
 * Shows and removes contextual help bubbles on a parent view that is passed as object. Simple
 * dialogs take x and y, while side-arrow dialogs take only y.
 */
using System.Threading.Tasks;
namespace Express.Services.ContextualHelp
{
    public interface IContextualHelpPresenter
    {
        /// <summary>
        /// Only the simple variant returns a bool; down defaults to false.
        /// </summary>
        Task<bool> PresentSimpleContextualHelpDialog(object parentView, int positionX, int positionY, string text, bool down = false);
        Task PresentSideArrowsContextualHelpDialog(object parentView, int positionY, string text, bool left = true, bool right = false);
        void RemoveDialog(object parentView);
        void SetDialogVisibility(bool show);
    }
}
