/*
 * Holds display data for one suggestion row: an image, a title, a subtitle, a selection command
 * and an untyped Model object the owner attaches.
 */
using System.Windows.Input;
using MvvmCross.ViewModels;

namespace Express.ViewModels
{
    public class SuggestionViewModel : MvxViewModel
    {
        public ICommand SelectionCommand { get; set; }

        public SuggestionImage Image { get; set; }

        public string Title { get; set; }

        public string SubTitle { get; set; }

        public object Model { get; set; }
    }
}
