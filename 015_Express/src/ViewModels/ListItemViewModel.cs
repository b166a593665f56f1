/*
 * Describes one list row: its display text, highlight and selection styling, an indicator, and the
 * commands run on tap and on long press.
 */
using MvvmCross.ViewModels;
using System.Windows.Input;

namespace Express.ViewModels
{
    public class ListItemViewModel : MvxNotifyPropertyChanged
    {
        public virtual string Title { get; set; }
        public bool IsHighlighted { get; set; }
        public ListItemSelectionStyle SelectionStyle { get; set; } = ListItemSelectionStyle.Default;
        public bool CanSelect { get; set; }
        public ListItemIndicator Indicator { get; set; }
        public ICommand SelectionCommand { get; set; }
        public ICommand LongSelectionCommand { get; set; }
    }
}
