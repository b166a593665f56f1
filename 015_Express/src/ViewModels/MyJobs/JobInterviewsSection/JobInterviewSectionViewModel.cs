/*
 * Copies an interview's title and content when it is constructed and keeps the phone-call command
 * that the caller supplies. Later changes to the details object are not picked up.
 */
using System.Windows.Input;
using Express.MobileApi.Dto.Interfaces.Interviews;
using MvvmCross.ViewModels;

// ReSharper disable once CheckNamespace
namespace Express.ViewModels.MyJobs.JobInterviewsSection
{
    public class JobInterviewSectionViewModel : MvxViewModel
    {
        public JobInterviewSectionViewModel(IInterviewDetails details, ICommand makePhoneCallCommand)
        {
            Title = details.Title;
            Content = details.Content;
            MakePhoneCallCommand = makePhoneCallCommand;
        }

        public string Title { get; set; }
        public string Content { get; set; }

        public ICommand MakePhoneCallCommand { get; set; }
    }
}
