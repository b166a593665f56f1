// Stand-in for com.google.firebase.FirebaseOptions.
namespace Firebase
{
    public class FirebaseOptions : Java.Lang.Object
    {
        public string ApiKey { get; private set; }
        public string ApplicationId { get; private set; }
        public string DatabaseUrl { get; private set; }
        public string GcmSenderId { get; private set; }
        public string ProjectId { get; private set; }
        public string StorageBucket { get; private set; }
        public class Builder : Java.Lang.Object
        {
            readonly FirebaseOptions o = new FirebaseOptions();
            public Builder SetApiKey(string v) { o.ApiKey = v; return this; }
            public Builder SetApplicationId(string v) { o.ApplicationId = v; return this; }
            public Builder SetDatabaseUrl(string v) { o.DatabaseUrl = v; return this; }
            public Builder SetGcmSenderId(string v) { o.GcmSenderId = v; return this; }
            public Builder SetProjectId(string v) { o.ProjectId = v; return this; }
            public Builder SetStorageBucket(string v) { o.StorageBucket = v; return this; }
            /// <summary>
            /// Unlike the real builder, Build makes no copy and checks no required fields, so later
            /// setters change options already built.
            /// </summary>
            public FirebaseOptions Build() => o;
        }
    }
}
