/*
 * Builds a maintenance-screen message step by step and wraps it for view models. The message is
 * created with only a sender, and then a Build method fills in its state, type, title and body,
 * either from resource strings or from a MaintenanceObject. Each Build method returns the same
 * instance, so calls can be chained. ToViewModelMessage wraps that instance, with its sender, for
 * view-model subscribers.
 */
using Express.Interfaces;
using Express.Models.Enums;
using Express.Models.Settings;
using Express.Resources;
using Express.Services;
using MvvmCross.Plugin.Messenger;
using Xamarin.Essentials;

namespace Express.Messages
{
    public class MaintenanceWithParametersMessage : MvxMessage
    {
        public bool RecognitionNotPossible { get; set; }
        public MaintenanceScreenType MaintenanceScreenType { get; set; }
        public MaintenanceScreenState MaintenanceScreenState { get; set; }

        public string Title { get; set; }
        public string Body { get; set; }

        public string GetTranslation(string key)
        {
	        // Looks the key up in the General resources for General.Culture;
	        // ResourceManager.GetString returns null for a key it doesn't have.
	        return General.ResourceManager.GetString(key, General.Culture);
        }

        public MaintenanceWithParametersMessage(object sender) : base(sender) { }

        public MaintenanceWithParametersMessage BuildMessageAsFaulty()
        {
            // Only sets the flag; the state, type, title and body keep whatever values they
            // already had.
            RecognitionNotPossible = true;

            return this;
        }
        
        public MaintenanceWithParametersMessage BuildMessageToHide()
        {
            MaintenanceScreenState = MaintenanceScreenState.Hide;

            return this;
        }

        public MaintenanceWithParametersMessage BuildMaintenanceParametersDefault(MaintenanceScreenState maintenanceScreenState)
        {
            MaintenanceScreenState = maintenanceScreenState;
            MaintenanceScreenType = MaintenanceScreenType.Maintenance;
            // The title and body come from resource strings here, whereas
            // BuildMaintenanceParameters copies them from the MaintenanceObject.
            Title = GetTranslation("MaintenanceDefaultTitle");
            Body = GetTranslation("MaintenanceDefaultMessage");

            return this;
        }

        public MaintenanceWithParametersMessage BuildMaintenanceParameters(MaintenanceObject maintenanceObject, MaintenanceScreenState maintenanceScreenState)
        {
            MaintenanceScreenState = maintenanceScreenState;
            MaintenanceScreenType = maintenanceObject.MaintenanceScreenType;
            Title = maintenanceObject.Title;
            Body = maintenanceObject.Message;

            return this;
        }

        /// <summary>
        /// The wrapper holds this same instance, so later changes made through either reference
        /// show through both.
        /// </summary>
        public MaintenanceViewModelMessage ToViewModelMessage()
        {
            return new MaintenanceViewModelMessage(this);
        }
    }


    public class MaintenanceViewModelMessage :  MvxMessage
    {
        public MaintenanceWithParametersMessage Message { get; set; }

        public MaintenanceViewModelMessage(MaintenanceWithParametersMessage maintenanceMessage) : base(maintenanceMessage.Sender)
        {
            Message = maintenanceMessage;
        }
    }
}
