// Stand-in for android.view.DragEvent.
namespace Android.Views
{
    public class DragEvent : Java.Lang.Object
    {
        public DragEvent(DragAction action, float x, float y, Android.Content.ClipData clipData)
        {
            Action = action; X = x; Y = y; ClipData = clipData;
        }
        public DragAction Action { get; }
        public float X { get; }
        public float Y { get; }
        public Android.Content.ClipData ClipData { get; }
        /// <summary>
        /// Null without ClipData; Android still gives one on events such as Started.
        /// </summary>
        public Android.Content.ClipDescription ClipDescription => ClipData?.Description;
        public float GetX() => X;
        public float GetY() => Y;
    }

    public enum DragAction { Started = 1, Location = 2, Drop = 3, Ended = 4, Entered = 5, Exited = 6 }
}
