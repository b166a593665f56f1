/*
 * Messenger payload that reports the outcome of a feature-settings fetch. The constructor is
 * private, so the two factories are the only way to build one. Success carries the settings and a
 * null error, and failure carries the error and null settings.
 */
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.Services.Data.Impl.Rest;
using MvvmCross.Plugin.Messenger;

namespace Express.Services
{
    public class FeatureSettingsUpdateMessage : MvxMessage
    {
        //Constructors
        private FeatureSettingsUpdateMessage(object sender, IFeatureSettingResponse featureSettings, bool isFeatureSettingGetSuccessfully, Error error)
            : base(sender)
        {
            this.FeatureSettingsResponse = featureSettings;
            this.IsFeatureSettingGetSuccessfully = isFeatureSettingGetSuccessfully;
            this.Error = error;
        }

        //Static
        public static FeatureSettingsUpdateMessage FeatureSettingGetSuccessfullyMessage(object sender, IFeatureSettingResponse featureSettings) =>
            new FeatureSettingsUpdateMessage(sender, featureSettings, true, null);

        public static FeatureSettingsUpdateMessage FeatureSettingGetFailedMessage(object sender, Error error) =>
            new FeatureSettingsUpdateMessage(sender, null, false, error);

        /// <summary>
        /// Subscribers can branch on this flag; the settings are null whenever it is false.
        /// </summary>
        public bool IsFeatureSettingGetSuccessfully { get; set; }

        public IFeatureSettingResponse FeatureSettingsResponse { get; private set; }

        public Error Error { get; set; }
    }
}
