/*
 * A view model for a bar of bottom buttons that acts only by publishing messages: each command
 * sends a BottomActionsMessage with a BottomAction through MessengerService, and whatever
 * subscribes decides what happens. ActionState, which starts as Saving, picks both the label and
 * the message of the single action button. Setting ActionState notifies every property at once, so
 * the visibility, enabled and title properties derived from it refresh together.
 */
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.Services;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;

namespace Express.ViewModels
{
    [ScreenName("Bottom Actions")]
    public class BottomActionsViewModel : BaseViewModel
    {
        private int _numberOfSelectedItems;
        public int NumberOfSelectedItems
        {
            set
            {
                _numberOfSelectedItems = value;
                RaisePropertyChanged(() => NumberOfSelectedItems);
            }
            get => _numberOfSelectedItems;
        }
        public ICommand CancelCommand { get; }
        public ICommand ShareCommand { get; }
        public ICommand ApplyCommand { get; }
        public ICommand DirectionCommand { get; }

        public ICommand ActionCommand { get; }
        /// <summary>
        /// The constructor sets this field directly, so no change notification fires for the
        /// initial Saving state.
        /// </summary>
        private ActionState _actionState;
        public ActionState ActionState
        {
            set
            {
                _actionState = value;
                // Raises all properties because SaveActionButtonVisible,
                // RemoveActionButtonVisible, ApplyEnabled and ActionTitle are computed from this
                // value and would go stale with a single-property notification.
                RaiseAllPropertiesChanged();
            }
            get => _actionState;
        }
        public bool SaveActionButtonVisible => ActionState == ActionState.Saving;
        public bool RemoveActionButtonVisible => ActionState == ActionState.Removing;
        /// <summary>
        /// True in every state except Applied, so both Saving and Removing leave Apply enabled.
        /// </summary>
        public bool ApplyEnabled => ActionState != ActionState.Applied;

        private bool _directionsButtonVisible;
        public bool DirectionsButtonVisible
        {
            // Unlike ActionState, this goes through SetProperty and notifies only for its own
            // property.
            set => SetProperty(ref _directionsButtonVisible, value);

            get => _directionsButtonVisible;
        }

        public BottomActionsViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService tracker, IParameterService parameterService, ISettingsService settingsService, IProcessHUDService processHUDService, IMvxNavigationService navigationService) : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _actionState = ActionState.Saving;
            CancelCommand = new MvxCommand(DoCancel);
            ShareCommand = new MvxCommand(DoShare);
            ApplyCommand = new MvxCommand(DoApply);
            ActionCommand = new MvxCommand(DoAction);
            DirectionCommand = new MvxCommand(DoShowDirection);
        }
        private void DoCancel()
        {
            MessengerService.Publish(new BottomActionsMessage(this, BottomAction.Cancel));
        }
        private void DoShare()
        {
            MessengerService.Publish(new BottomActionsMessage(this, BottomAction.Share));
        }
        private void DoApply()
        {
            MessengerService.Publish(new BottomActionsMessage(this, BottomAction.Apply));
        }
        private void DoShowDirection()
        {
            MessengerService.Publish(new BottomActionsMessage(this, BottomAction.Direction));
        }
        private void DoAction()
        {
            // Saving publishes Save and Removing publishes Delete; any other state, such as
            // Applied, publishes nothing, so the button does nothing there.
            switch (ActionState)
            {
                case ActionState.Saving:
                    MessengerService.Publish(new BottomActionsMessage(this, BottomAction.Save));
                    break;
                case ActionState.Removing:
                    MessengerService.Publish(new BottomActionsMessage(this, BottomAction.Delete));
                    break;
                default:
                    break;
            }
        }

        public string CancelTitle => GetTranslation("Cancel");
        public string ShareTitle => GetTranslation("Share");
        public string ApplyTitle => GetTranslation("Apply");
        public string DirectionsTitle => GetTranslation("Directions");
        /// <summary>
        /// Any state other than Saving, including Applied, gets the Remove label.
        /// </summary>
        public string ActionTitle => ActionState == ActionState.Saving ? GetTranslation("Save") : GetTranslation("Remove");
    }
}
