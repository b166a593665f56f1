/*
 * A list item that shows the given title and runs the supplied add-education command when
 * selected.
 */
using System.Windows.Input;
namespace Express.ViewModels.Profile.Education
{
    public class AddEducationButtonViewModel : ListItemViewModel
    {
        public AddEducationButtonViewModel(string title, ICommand addEducation)
        {
            Title = title;
            SelectionCommand = addEducation;
        }

        public override sealed string Title { get; set; }
    }
}
