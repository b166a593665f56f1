/*
 * Shows a titled pick list that reports the chosen index, or a prompt, optionally numeric, that
 * reports the entered text.
 */
using System.Collections.Generic;

namespace Torlalor.Mobile.Model
{
    public interface IAlertDialogService
    {
        void Show(string title, IList<string> items, System.Action<int> itemSelectedCallback);
        void Show(string title, string message, bool inputIsNumeric, System.Action<string> userInputCallback);
    }
}
