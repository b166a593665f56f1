/*
 * Plain data holder for one job detail section, filled by the section converter.
 */
using MvvmCross.ViewModels;

namespace Express.ViewModels.MyJobs.JobDetailsSection
{
    public class SimpleContentJobDetailSectionViewModel : MvxViewModel
    {
        public string Title { get; set; }
        public string Image { get; set; }
        public string Content { get; set; }
    }
}
