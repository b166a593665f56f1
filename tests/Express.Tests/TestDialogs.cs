using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models;
using Express.Services.Data;
using Express.Services.Dialog;
using Serilog;

namespace Express.Tests
{
    /// <summary>
    /// What a dialog showed: its title, message and kind.
    /// </summary>
    public class ShownDialog
    {
        public string Title;
        public string Message;
        public DialogState State;
        public bool IsError;
        public IEnumerable<DialogOption> Options;
        public override string ToString() => $"{State} {Title} {Message}";
    }

    /// <summary>
    /// The dialogs of the Android app (016) as test stand-ins: each dialog records what it shows;
    /// a dialog that waits for the user is answered at once as if OK was tapped.
    /// </summary>
    public class TestProcessHUDService : ProcessHUDService
    {
        public readonly ConcurrentQueue<ShownDialog> Shown = new ConcurrentQueue<ShownDialog>();

        /// <summary>Answer given to password prompts.</summary>
        public string PasswordAnswer { get; set; }

        /// <summary>Title of the option to choose in option dialogs; none chosen when null.</summary>
        public Func<IEnumerable<DialogOption>, DialogOption> ChooseOption { get; set; }

        public TestProcessHUDService(ILogger logger, IInstabugService instabugService, IWebSettingsService webSettingsService)
            : base(logger, instabugService, webSettingsService)
        {
        }

        public IEnumerable<ShownDialog> Errors => Shown.Where(d => d.IsError || d.State == DialogState.Error);

        protected override IStandardDialog CreateStandardDialog() => new StandardDialog(this);

        protected override IOptionsDialog CreateOptionsDialog() => new OptionsDialog(this);

        protected override IPasswordDialog CreatePasswordDialog() => new PasswordDialog(this);

        private class StandardDialog : IStandardDialog
        {
            private readonly TestProcessHUDService _owner;

            public StandardDialog(TestProcessHUDService owner) => _owner = owner;

            public bool TryClose() => true;

            public void Show(string message, DialogState state, Action action = null)
            {
                _owner.Shown.Enqueue(new ShownDialog { Title = message, State = state });
                Tap(action);
            }

            public void ShowError(string title, Action action, string message, bool reportErrorButton = true, bool automatedReportingError = false)
            {
                _owner.Shown.Enqueue(new ShownDialog { Title = title, Message = message, State = DialogState.Error, IsError = true });
                Tap(action);
            }

            public void Show(string title, Action action, string message, DialogState state)
            {
                _owner.Shown.Enqueue(new ShownDialog { Title = title, Message = message, State = state });
                Tap(action);
            }

            public void FadeIn(bool animated = false)
            {
            }

            public void FadeOut(bool animated = false)
            {
            }

            private static void Tap(Action action)
            {
                if (action != null)
                {
                    Task.Run(async () =>
                    {
                        await Task.Delay(10);
                        action();
                    });
                }
            }
        }

        private class OptionsDialog : IOptionsDialog
        {
            private readonly TestProcessHUDService _owner;

            public OptionsDialog(TestProcessHUDService owner) => _owner = owner;

            public string Title { get; set; }
            public string Message { get; set; }
            public IEnumerable<DialogOption> Options { get; set; }
            public EventHandler TapOutsideHandler { get; set; }

            public bool TryClose() => true;

            public void Show(bool vertical = false)
            {
                _owner.Shown.Enqueue(new ShownDialog { Title = Title, Message = Message, Options = Options?.ToList() });
                var choice = _owner.ChooseOption?.Invoke(Options);
                if (choice != null)
                {
                    Task.Run(async () =>
                    {
                        await Task.Delay(10);
                        choice.SelectionHandler?.Invoke(choice, EventArgs.Empty);
                    });
                }
            }
        }

        private class PasswordDialog : IPasswordDialog
        {
            private readonly TestProcessHUDService _owner;

            public PasswordDialog(TestProcessHUDService owner) => _owner = owner;

            public string Title { get; set; }
            public string Message { get; set; }
            public string ConfirmTitle { get; set; }
            public string DenyTitle { get; set; }
            public SoftKeyboardType KeyboardType { get; set; }
            public bool BackButtonActive { get; set; }

            public bool TryClose() => true;

            public void Show(TaskCompletionSource<string> taskCompletionSource)
            {
                _owner.Shown.Enqueue(new ShownDialog { Title = Title, Message = Message });
                taskCompletionSource.TrySetResult(_owner.PasswordAnswer);
            }
        }
    }
}
