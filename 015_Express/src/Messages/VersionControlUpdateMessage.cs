/*
 * A messenger message pairing an AppVersion compatibility value with a store URL; both are fixed
 * at construction, because their setters are private.
 */
using Express.MobileApi.Dto.Parameters.Settings;
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
    public class VersionControlUpdateMessage : MvxMessage
    {
        public AppVersion VersionCompatibility { get; private set; }
        public string AppStoreUrl { get; private set; }

        public VersionControlUpdateMessage(object sender, AppVersion versionCompatibility, string appStoreUrl) :
            base(sender)
        {
            VersionCompatibility = versionCompatibility;
            AppStoreUrl = appStoreUrl;
        }
    }
}
