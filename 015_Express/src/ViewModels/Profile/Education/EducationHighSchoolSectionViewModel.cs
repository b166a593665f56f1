/*
 * A list item that shows the given title and runs the supplied command to open the high school
 * screen when selected.
 */
using System.Windows.Input;
namespace Express.ViewModels.Profile.Education
{
    public class EducationHighSchoolSectionViewModel : ListItemViewModel
    {
        public EducationHighSchoolSectionViewModel(string title, ICommand openEducation)
        {
            Title = title;
            SelectionCommand = openEducation;
        }

        public override sealed string Title { get; set; }
    }
}
