/*
 * Decides whether the welcome message should appear and counts how often it has been shown. The
 * count is kept in the key-value store under a key built from a constant plus the app version, so
 * each version counts separately. The message is shown while the WelcomeScreen feature is active
 * and the server's maximum count is above the stored count. SetWelcomeMessagePresented increments
 * that stored count.
 */
using Express.Interfaces;
using Express.Services.Data;
using Express.Services.Support;
using System.Linq;
using System.Threading.Tasks;
using Express.Extensions;
using Express.Core.Services.Data;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.MobileApi.Dto.Interfaces.Settings;

namespace Express.Services
{
    /// <summary>
    /// Used by the active IPresenterService to determine if we should show the welcome message on the End user session home screen
    /// </summary>
    public class WelcomeMessageService : IWelcomeMessageService
    {
        private const string WelcomeMessageDissmisedKey = "WelcomeMessageDissmisedCountKey";

        private readonly IKeyValueStoreService _keyValueService;
        private readonly IPlatformProviderService _platformProvider;
        private readonly IFeatureSettingsService _featureSettingService;

        public WelcomeMessageService(IKeyValueStoreService keyValueService, IPlatformProviderService platformProvider, IFeatureSettingsService featureSettingService)
        {
            _keyValueService = keyValueService;
            _platformProvider = platformProvider;
            _featureSettingService = featureSettingService;
        }

        private string GetKeyValueStorageKey()
        {
            // For example, a version number of 2.1 gives the key
            // WelcomeMessageDissmisedCountKey2.1.
            if (_platformProvider.TryGetVersionNumber(out var versionNumber))
            {
                return WelcomeMessageDissmisedKey + versionNumber;
            }

            return string.Empty;
        }

        public bool SetWelcomeMessagePresented()
        {
            var key = this.GetKeyValueStorageKey();

            // Without a version number nothing is stored and false is returned.
            if (key.IsNullOrEmpty())
                return false;

            var currentPresentedCount = GetCurrentPresentedCount();
            // For example, a stored count of 2 is saved as the string 3.
            var newValue = (currentPresentedCount + 1).ToString();

            return _keyValueService.SetValueForKey(key, newValue);
        }

        public async Task<bool> ShouldShowWelcomeMessage(IDataContext dataContext)
        {    
            var show = await _featureSettingService.IsFeatureActive(dataContext, FeatureSettingType.WelcomeScreen);

            if (!show)
                return false;

            var settingsResponse = await dataContext.WebSettingsService.GetSettingsAsync();
            // Any missing link in the chain (response, value, settings list or the
            // WelcomeScreenMaxAppearCount entry) yields null, which TryParse rejects, so the
            // message is not shown.
            var settingValue = settingsResponse?.Value?.Settings?.FirstOrDefault(s => s.Key == SettingType.WelcomeScreenMaxAppearCount)?.Value;
            int timesToPresentTheWelcomeMessage;

            if (!int.TryParse(settingValue, out timesToPresentTheWelcomeMessage))
                return false;

            // For example, with a maximum of 3 the message shows after two presentations and stops
            // after the third.
            return timesToPresentTheWelcomeMessage > this.GetCurrentPresentedCount();
        }

        private int GetCurrentPresentedCount()
        {
            var key = this.GetKeyValueStorageKey();
            // A missing value or one that does not parse as an integer counts as zero
            // presentations.
            if (_keyValueService.TryGetValueForKey(key, out var result))
            {
                if (!int.TryParse(result, out var presentedCount))
                    return 0;

                return presentedCount;
            }
            return 0;
        }
    }
}
