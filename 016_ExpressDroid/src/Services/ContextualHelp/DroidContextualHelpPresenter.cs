/*
 * Shows contextual help dialogs as child views added straight into a parent ViewGroup and lets
 * callers await the user's answer. Two dictionaries keyed by the parent object hold the presented
 * dialog and the pending TaskCompletionSource. A present call first cancels the parent's pending
 * task and removes its old dialog. It then builds the new dialog, wires its buttons to remove it
 * and complete the task, adds it to the parent and awaits that task. SetDialogVisibility hides or
 * shows all stored dialogs at once without removing them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Views;
using Express.Services.ContextualHelp;
using Java.Lang;
using Plugin.CurrentActivity;
using Express.Droid.Views.CustomControls.ContextualHelp;

namespace Express.Droid.Services.ContextualHelp
{
    public class DroidContextualHelpPresenter : IContextualHelpPresenter
    {
        /// <summary>
        /// Created on first use. Each present call runs RemoveDialog before TryAdd because TryAdd
        /// stores nothing when the key is already present.
        /// </summary>
        private System.Lazy<Dictionary<object, View>> _presentedDialogs = new System.Lazy<Dictionary<object, View>>();
        protected Dictionary<object, View> PresentedDialogs => _presentedDialogs.Value;
        /// <summary>
        /// Holds the task of the dialog being awaited on each parent. Entries are replaced, never
        /// removed, so an entry stays after its task completes.
        /// </summary>
        private readonly Dictionary<object, TaskCompletionSource<bool>> _pendingCompletions = new Dictionary<object, TaskCompletionSource<bool>>();

        public void RemoveDialog(object parentView)
        {
            // Null when no dialog is stored for this parent; the null-conditional below then
            // returns early.
            var viewToRemove = PresentedDialogs.GetValueOrDefault(parentView);
            // Returns without touching the dictionary when nothing is stored or the stored view is
            // no longer attached to a parent.
            if (viewToRemove?.Parent == null)
            {
                return;
            }

            ((ViewGroup) parentView).RemoveView(viewToRemove);
            PresentedDialogs.Remove(parentView);
            viewToRemove = null;
        }

        /// <summary>
        /// Cancels the task of a dialog still pending on this parent, which the new dialog replaces,
        /// and keeps the new dialog's task in its place.
        /// </summary>
        private TaskCompletionSource<bool> ReplacePendingCompletion(object parentView)
        {
            if (_pendingCompletions.TryGetValue(parentView, out var previousCompletion))
            {
                // TrySetCanceled makes the earlier caller's await throw TaskCanceledException; the
                // Try form does nothing if that task has already finished.
                previousCompletion.TrySetCanceled();
            }
            // The assignment overwrites any previous entry and yields the new source.
            return _pendingCompletions[parentView] = new TaskCompletionSource<bool>();
        }

        public void SetDialogVisibility(bool show)
        {
            if (!PresentedDialogs.Any())
            {
                return;
            }

            foreach (var presentedDialog in PresentedDialogs)
            {
                // Gone also takes the dialog out of layout, unlike Invisible. The dialogs stay in
                // PresentedDialogs, so passing true brings them back.
                presentedDialog.Value.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public async Task PresentSideArrowsContextualHelpDialog(object parentView, int positionY, string text,
            bool left = true, bool right = false)
        {
            // The previous task is cancelled before its dialog is removed. Otherwise its awaiter
            // would wait on a dialog whose button can no longer be tapped.
            var taskCompletionSource = ReplacePendingCompletion(parentView);
            RemoveDialog(parentView);

            var dialog = new ArrowsContextualHelpDialog(CrossCurrentActivity.Current?.Activity);

            var actualViewGroup = (ViewGroup) parentView;
            // Only a null parentView reaches this return; a non-null object that is not a
            // ViewGroup makes the cast throw. The new completion source stays pending in
            // _pendingCompletions.
            if (actualViewGroup == null)
            {
                return;
            }

            dialog.PositionY = positionY;
            dialog.Text = text;

            // The handler captures this call's completion source, so tapping this dialog completes
            // only its own task.
            dialog.ConfirmButton.Click += (sender, e) =>
            {
                RemoveDialog(actualViewGroup);
                taskCompletionSource.TrySetResult(true);
            };

            actualViewGroup.AddView(dialog);
            PresentedDialogs.TryAdd(parentView, dialog);
            // Completes when the confirm button is tapped; a later dialog on this parent cancels it.
            await taskCompletionSource.Task;
        }

        /// <summary>
        /// Returns true when the confirm button is tapped and false when turn-off-tips is tapped.
        /// </summary>
        public async Task<bool> PresentSimpleContextualHelpDialog(object parentView, int positionX, int positionY, string text, bool down = false)
        {
            var taskCompletionSource = ReplacePendingCompletion(parentView);
            RemoveDialog(parentView);

            BaseContextualHelpDialog dialog;

            // down picks the upside-down layout; both types derive from BaseContextualHelpDialog,
            // so the rest of the setup is shared.
            if (down)
            {
                dialog = new UpsideDownContextualHelpDialog(CrossCurrentActivity.Current?.Activity);
            }
            else
            {
                dialog = new SimpleContextualHelpDialog(CrossCurrentActivity.Current?.Activity);
            }

            var actualViewGroup = (ViewGroup) parentView;
            // Unlike the arrows variant, a null parent here raises an exception instead of
            // returning silently.
            if (actualViewGroup == null)
            {
                throw new System.InvalidCastException("Contextual help parent view must be a ViewGroup.");
            }

            dialog.PositionX = positionX;
            dialog.PositionY = positionY;
            dialog.Text = text;

            // Either view may be absent depending on the dialog's layout, so each handler is
            // attached only when its view exists.
            if (dialog.ConfirmButton != null)
            {
                dialog.ConfirmButton.Click += (sender, e) =>
                {
                    RemoveDialog(actualViewGroup);
                    taskCompletionSource.TrySetResult(true);
                };
            }

            if (dialog.TurnOffTipsTextView != null)
            {
                dialog.TurnOffTipsTextView.Click += async (sender, args) =>
                {
                    dialog.OnTurnOffTipsClick();
                    // The caller gets false at once, while the dialog stays visible for two
                    // seconds before HideDialogAfterDelay removes it.
                    taskCompletionSource.TrySetResult(false);
                    await HideDialogAfterDelay(actualViewGroup);
                };
            }

            actualViewGroup.AddView(dialog);
            // Draws the dialog above siblings added earlier to the same parent.
            dialog.BringToFront();
            PresentedDialogs.TryAdd(parentView, dialog);
            return await taskCompletionSource.Task;
        }

        private async Task HideDialogAfterDelay(object actualViewGroup)
        {
            await Task.Delay(2000);
            RemoveDialog(actualViewGroup);
        }
    }
}
