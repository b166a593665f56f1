// Stand-in for com.google.android.gms.common.api.GoogleApiClient: Play services are not on this device and no Google
// account is signed in, so Connect fails with SignInRequired (whose resolution comes back cancelled).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.Gms.Common.Apis
{
    /// <summary>
    /// Builder ignores the context, APIs and scopes, and connection callbacks are stored but never
    /// run.
    /// </summary>
    public class GoogleApiClient : Java.Lang.Object
    {
        readonly List<Action<Bundle>> connected = new List<Action<Bundle>>();
        readonly List<Action<ConnectionResult>> failed = new List<Action<ConnectionResult>>();

        public bool IsConnected { get; private set; }
        public bool IsConnecting { get; private set; }

        public void Connect()
        {
            IsConnecting = true;
            Android.Runtime.ActivityThread.Post(() =>
            {
                IsConnecting = false;
                var result = new ConnectionResult(ConnectionResult.SignInRequired);
                foreach (var f in failed) f(result);
            });
        }

        public void Disconnect() { IsConnected = false; }

        public class Builder : Java.Lang.Object
        {
            readonly GoogleApiClient client = new GoogleApiClient();
            public Builder(Context context) { }
            public Builder AddApi(Api api) => this;
            public Builder AddScope(Scope scope) => this;
            public Builder AddConnectionCallbacks(Action<Bundle> onConnected) { client.connected.Add(onConnected); return this; }
            public Builder AddOnConnectionFailedListener(Action<ConnectionResult> onFailed) { client.failed.Add(onFailed); return this; }
            public GoogleApiClient Build() => client;
        }
    }
}
