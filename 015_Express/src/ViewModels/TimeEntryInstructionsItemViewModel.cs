/*
 * Holds a title and two commands, named English and Spanish, for one time-entry instructions item.
 */
using MvvmCross.ViewModels;
using System.Windows.Input;

namespace Express.ViewModels
{
    public class TimeEntryInstructionsItemViewModel : MvxNotifyPropertyChanged
    {
        public virtual string Title { get; set; }
        public ICommand EnglishCommand { get; set; }
        public ICommand SpanishCommand { get; set; }
    }
}
