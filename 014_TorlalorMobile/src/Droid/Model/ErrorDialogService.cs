using System;
using System.Threading.Tasks;
using Torlalor.Mobile.Model;
using Torlalor.Mobile.ViewModel;
using GalaSoft.MvvmLight.Views;

namespace Torlalor.Mobile.Droid.Model
{
    /// <summary>Error dialog service.</summary>
    ///
    /// <seealso cref="Torlalor.Mobile.Model.IErrorDialogService" />
    internal class ErrorDialogService : IErrorDialogService
    {
        private readonly INavigationService _nav;
        private string _caption;
        private string _message;
        private Action _onLinkClicked;

        /// <summary>Initializes a new instance of the <see cref="ErrorDialogService" /> class.</summary>
        ///
        /// <param name="nav">The IoC navigation.</param>
        public ErrorDialogService(INavigationService nav)
        {
            _nav = nav;
        }

        /// <summary>Gets or sets the message caption.</summary>
        ///
        /// <value>The caption.</value>
        public string Caption
        {
            // Caption, Message and OnLinkClicked are set only through Show; the error screen reads
            // them after navigation.
            get => _caption;
            private set => _caption = value;
        }

        /// <summary>Gets or sets a message describing the message.</summary>
        ///
        /// <value>A message describing the message.</value>
        public string Message
        {
            get => _message;
            private set => _message = value;
        }

        /// <summary>Gets or sets the on link clicked.</summary>
        ///
        /// <value>The on link clicked.</value>
        public Action OnLinkClicked
        {
            get => _onLinkClicked;
            private set => _onLinkClicked = value;
        }

        /// <summary>Shows the given message.</summary>
        ///
        /// <param name="message">The message.</param>
        /// <param name="caption">The caption.</param>
        ///
        /// <returns>A Task.</returns>
        public Task Show(string message, string caption)
        {
            // A null callback means the error screen gets no link action.
            return Show(message, caption, null);
        }

        /// <summary>Shows the given message.</summary>
        ///
        /// <param name="message">      The message.</param>
        /// <param name="caption">      The caption.</param>
        /// <param name="onLinkClicked">The on link clicked.</param>
        ///
        /// <returns>A Task.</returns>
        public Task Show(string message, string caption, Action onLinkClicked)
        {
            // The values are set before navigating so the error screen reads the new caption,
            // message and link action.
            Caption = caption;
            Message = message;
            OnLinkClicked = onLinkClicked;
            // The task is already complete when returned: awaiting it waits only for navigation to
            // start, not for the user to dismiss the screen.
            TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();
            _nav.NavigateTo(ViewModelLocator.ErrorMessageDialogPageKey);
            taskCompletionSource.TrySetResult(true);
            return taskCompletionSource.Task;
        }
    }
}
