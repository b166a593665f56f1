using MvvmCross.Localization;

namespace Express.Resources
{
    /// <summary>
    /// Language binder that reads texts from the General resources in the current culture; an
    /// unknown key gives the key itself.
    /// </summary>
    public class ResxLanguageBinder : IMvxLanguageBinder
    {
        public string GetText(string entryKey)
            => General.ResourceManager.GetString(entryKey, General.Culture) ?? entryKey;

        public string GetText(string entryKey, params object[] args)
            => string.Format(GetText(entryKey), args);
    }
}
