// Stand-in for the Instabug Android SDK (com.instabug.library.Instabug): no reports leave the device; what the app
// sets is kept (Attributes, Attachments, User) so it can be inspected.
using System.Collections.Generic;

namespace Com.Instabug.Library
{
    public class Instabug : Java.Lang.Object
    {
        public static bool IsBuilt { get; private set; }
        public static bool IsEnabled { get; private set; }
        public static string Token { get; private set; }
        public static Com.Instabug.Library.UI.Onboarding.WelcomeMessage.State WelcomeMessageState { get; private set; }
        public static readonly Dictionary<string, string> Attributes = new Dictionary<string, string>();
        public static readonly List<string> Attachments = new List<string>();
        public static string UserName { get; private set; }
        public static string UserEmail { get; private set; }
        public static int ShowCount { get; private set; }

        public static void Enable() => IsEnabled = true;
        public static void SetWelcomeMessageState(Com.Instabug.Library.UI.Onboarding.WelcomeMessage.State state) => WelcomeMessageState = state;
        /// <summary>
        /// The state argument is ignored and nothing appears on screen; only ShowCount rises, and
        /// only after Build.
        /// </summary>
        public static void ShowWelcomeMessage(Com.Instabug.Library.UI.Onboarding.WelcomeMessage.State state) { if (IsBuilt) ShowCount++; }
        /// <summary>
        /// The Uri is dropped; only the file name is recorded.
        /// </summary>
        public static void AddFileAttachment(Android.Net.Uri fileUri, string fileNameWithExtension) => Attachments.Add(fileNameWithExtension);
        public static void ClearAllUserAttributes() => Attributes.Clear();
        public static void IdentifyUser(string username, string email) { UserName = username; UserEmail = email; }
        public static void SetUserAttribute(string key, string value) => Attributes[key] = value;
        public static void Show() { if (IsBuilt) ShowCount++; }

        public class Builder : Java.Lang.Object
        {
            readonly string token;
            public Builder(Android.App.Application application, string applicationToken) { token = applicationToken; }
            /// <summary>
            /// The events are ignored.
            /// </summary>
            public Builder SetInvocationEvents(params Com.Instabug.Library.Invocation.InstabugInvocationEvent[] events) => this;
            public void Build() { Token = token; IsBuilt = true; }
        }
    }
}
