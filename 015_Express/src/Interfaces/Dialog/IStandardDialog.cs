/*
 * Dialog with message and title overloads driven by DialogState, an error variant with two
 * reporting flags, and separate fade-in and fade-out calls that default to no animation.
 */
using System;
namespace Express.Interfaces.Dialog
{
    public interface IStandardDialog : IDialog
    {
        void Show(string message, DialogState state, Action action = null);
        void ShowError(string title, Action action, string message, bool reportErrorButton = true, bool automatedReportingError = false);
        void Show(string title, Action action, string message, DialogState state);
        void FadeIn(bool animated = false);
        void FadeOut(bool animated = false);
    }
}
