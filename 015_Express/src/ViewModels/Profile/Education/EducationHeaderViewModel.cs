/*
 * A header row for the education list; its Title setter raises no change notification, so bound
 * views keep the first value.
 */
using MvvmCross.ViewModels;
namespace Express.ViewModels.Profile.Education
{
    public class EducationHeaderViewModel : MvxViewModel
    {
        public EducationHeaderViewModel(string title)
        {
            Title = title;
        }

        public string Title
        {
            get;
            set;
        }
    }
}
