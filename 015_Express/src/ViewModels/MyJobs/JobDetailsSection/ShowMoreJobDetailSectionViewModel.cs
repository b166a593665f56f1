/*
 * A section whose command publishes a ShowMoreMessage that carries the section itself, through a
 * messenger taken from the IoC container.
 */
using System.Windows.Input;
using Express.Messages;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace Express.ViewModels.MyJobs.JobDetailsSection
{
    public class ShowMoreJobDetailSectionViewModel : MvxViewModel
    {
        protected readonly IMvxMessenger MessengerService;

        public ShowMoreJobDetailSectionViewModel()
        {
            ShowMoreCommand = new MvxCommand(ShowMore);
            // Resolving the messenger in the constructor means the container must be set up before
            // any instance is created.
            MessengerService = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        }

        public string SeeMoreText { get; set; }
        public ICommand ShowMoreCommand { get; }

        private void ShowMore()
        {
            MessengerService.Publish(new ShowMoreMessage(this));
        }
    }
}
