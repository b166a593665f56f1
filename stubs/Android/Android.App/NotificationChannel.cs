// Stand-in for android.app.NotificationChannel.
namespace Android.App
{
    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public int LightColor { get; set; }
        public bool VibrationEnabled { get; private set; }
        public long[] VibrationPattern { get; private set; }
        public void EnableVibration(bool vibration) { VibrationEnabled = vibration; }
        /// <summary>
        /// Only stores the pattern; Android also turns vibration on for a non-null, non-empty
        /// pattern.
        /// </summary>
        public void SetVibrationPattern(long[] pattern) { VibrationPattern = pattern; }
    }

    public enum NotificationImportance { Unspecified = -1000, None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }
}
