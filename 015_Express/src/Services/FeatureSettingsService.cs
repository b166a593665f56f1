/*
 * Caches the server's feature settings and answers whether a given feature is active. The cache is
 * dropped once more than three minutes have passed since the last reset. It is then refreshed
 * through the given data context, and the outcome is announced over the messenger. When no
 * settings can be obtained, the feature is reported as active.
 */
using System;
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.Core.Services.Rest;
using Express.Extensions;
using Express.Interfaces;
using Express.Messages;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Services.Data.Impl.Rest;
using MvvmCross.Plugin.Messenger;

namespace Express.Services
{
    public class FeatureSettingsService : IFeatureSettingsService
    {
        private IFeatureSettingResponse FeatureSettings { get; set; }

        private readonly TimeSpan _updateTimeTreshold = TimeSpan.FromMinutes(3);
        private DateTime _lastTimeFeatureSettingServiceUsed;

        private IMvxMessenger _messenger;

        public FeatureSettingsService(IMvxMessenger messenger)
        {
            _messenger = messenger;
        }

        public async Task<bool> IsFeatureActive(IDataContext dataContext, FeatureSettingType featureType)
        {
            var now = DateTime.Now;
            // The window runs from the last reset, not from each call: with a reset at t=0, a call
            // at t=2 min reuses the cache and a call at t=4 min clears it and refetches. The first
            // call always resets, because the timestamp starts at its default value.
            if (now - _lastTimeFeatureSettingServiceUsed > _updateTimeTreshold)
            {
                FeatureSettings = null;
                _lastTimeFeatureSettingServiceUsed = now;
            }

            if (FeatureSettings == null)
            {
                await RefreshFeatureSettings(dataContext);
            }

            if (FeatureSettings == null)
            {
                return true;
            }

            return FeatureSettings.IsFeatureSettingActive(featureType);
        }

        public async Task RefreshFeatureSettings(IDataContext dataContext)
        {
            try
            {
                var responses = await dataContext.WebSettingsService.GetFeatureSettingsAsync();

                if (!DtoExtensions.ResponsesContainValue(out Error error, responses))
                {
                    _messenger.Publish(FeatureSettingsUpdateMessage.FeatureSettingGetFailedMessage(this, error));
                    return;
                }

                FeatureSettings = responses.Value;
                _messenger.Publish(FeatureSettingsUpdateMessage.FeatureSettingGetSuccessfullyMessage(this, FeatureSettings));
            }
            catch (Exception ex)
            {
                // An invalid refresh token is announced and swallowed, leaving the settings
                // unchanged. Any other exception reaches the caller of IsFeatureActive.
                if (ex is RefreshTokenInvalidException)
                {
                    _messenger.Publish(new RefreshTokenFailedMessage(this, true));
                    return;
                }

                throw;
            }
        }
    }
}
