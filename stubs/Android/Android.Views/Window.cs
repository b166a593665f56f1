// Stand-in for android.view.Window: flags and soft-input mode are recorded; the decor view holds the content.
using Android.Content;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        public void SetWindowAnimations(int resId) => Attributes.WindowAnimations = resId;
        public void SetDimAmount(float amount) => Attributes.DimAmount = amount;

        public Window(Context context) { Context = context; }
        public Context Context { get; }
        public WindowManagerFlags Flags { get; private set; }
        public SoftInput SoftInputMode { get; private set; }
        public View DecorView { get; internal set; }
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
        /// <summary>
        /// This setter and the three after it do nothing here; Android applies the background, size
        /// and title to the window.
        /// </summary>
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) { }
        public void SetBackgroundDrawableResource(int resId) { }
        public void SetLayout(int width, int height) { }
        public void SetTitle(string title) { }
        /// <summary>
        /// Always true here; Android returns whether the feature is supported and throws once
        /// content has been added.
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId) => true;
        /// <summary>
        /// Always null here; Android gives the view that has focus.
        /// </summary>
        public View CurrentFocus => null;
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams(int w, int h, WindowManagerTypes type, WindowManagerFlags flags, Android.Graphics.Format format) : base(w, h) { Type = type; Flags = flags; Format = format; }
        public WindowManagerTypes Type { get; set; }
        public Android.Graphics.Format Format { get; set; }
        public int WindowAnimations { get; set; }

        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
        public WindowManagerFlags Flags { get; set; }
        public GravityFlags Gravity { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public float DimAmount { get; set; }
    }

    [System.Flags]
    public enum WindowManagerFlags
    {
        AllowLockWhileScreenOn = 1, DimBehind = 2, NotFocusable = 8, NotTouchable = 16, KeepScreenOn = 128,
        LayoutInScreen = 256, Fullscreen = 1024, ForceNotFullscreen = 2048, Secure = 8192, ShowWhenLocked = 524288,
        TurnScreenOn = 2097152, DismissKeyguard = 4194304, TranslucentStatus = 67108864, TranslucentNavigation = 134217728,
        LocalFocusMode = 268435456, HardwareAccelerated = 16777216, DrawsSystemBarBackgrounds = -2147483648
    }

    [System.Flags]
    public enum SoftInput
    {
        StateUnspecified = 0, StateUnchanged = 1, StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4, StateAlwaysVisible = 5,
        AdjustUnspecified = 0, AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48
    }

    public enum WindowFeatures { NoTitle = 1, Progress = 2, IndeterminateProgress = 5, ActionBar = 8, ActionBarOverlay = 9 }

    public interface IWindowManager : IViewManager
    {
        Display DefaultDisplay { get; }
    }

    public class Display : Java.Lang.Object
    {
        /// <summary>
        /// The same fixed sizes on every call here; Android reports the actual display.
        /// </summary>
        public void GetMetrics(Android.Util.DisplayMetrics outMetrics) { outMetrics.WidthPixels = 360; outMetrics.HeightPixels = 640; }
        public void GetRealMetrics(Android.Util.DisplayMetrics outMetrics) => GetMetrics(outMetrics);
        public void GetSize(Android.Graphics.Point outSize) { outSize.X = Width; outSize.Y = Height; }
        public int Width => 360;
        public int Height => 640;
        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;
    }

    public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }
}
