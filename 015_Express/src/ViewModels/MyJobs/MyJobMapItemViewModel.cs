/*
 * Drives a map card for a job location. Assigning JobDetails raises change notifications for every
 * property, so the client name, both address lines and the notes hint rebind together.
 * DirectionsCommand publishes a MyJobDirectionsMessage carrying this view model, leaving the
 * directions handling to whichever messenger subscribers receive it. GetCoordinates returns the
 * current location reported by the location service, not the job's address.
 */
namespace Express.ViewModels.MyJobs
{
    using System;
    using System.ComponentModel;
    using MvvmCross.Commands;
    using MvvmCross.Plugin.Messenger;
    using MvvmCross.ViewModels;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Express.Interfaces;
    using Express.Messages;
    using Express.MobileApi.Dto.Interfaces.MyJobs;
    using Express.Models;
    using Express.Resources;

    public class MyJobMapItemViewModel : MvxViewModel
    {
        readonly IMvxMessenger _messenger;
        readonly ILocationService _locationService;

        private IAssignedDetailedJob _jobDetails;
        /// <summary>
        /// No equality check is made, so assigning the same job again still refreshes every
        /// binding.
        /// </summary>
        public IAssignedDetailedJob JobDetails
        {
            get => _jobDetails;
            set
            {
                _jobDetails = value;
                RaiseAllPropertiesChanged();
            }
        }

        public async Task<Location> GetCoordinates()
        {
            return await _locationService.GetCurrentLocationAsync();
        }

        public MyJobMapItemViewModel(IMvxMessenger messenger,
                                     ILocationService locationService)
        {
            _messenger = messenger;
            _locationService = locationService;
        }

        public string DirectionsButtonLabel => General.Directions;

        public string ClientName => _jobDetails?.ClientName;

        public string AddresLine1 => _jobDetails?.LocationAddressLine1;

        public string AddresLine2 => _jobDetails?.LocationAddressLine2;

        public string Hint => _jobDetails?.Notes;

        /// <summary>
        /// A new command instance is created on each read. Every instance publishes the same
        /// message for this view model.
        /// </summary>
        public ICommand DirectionsCommand => new MvxCommand(DoDirections);

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void DoDirections()
        {
            _messenger.Publish(new MyJobDirectionsMessage(this));
        }
    }
}
