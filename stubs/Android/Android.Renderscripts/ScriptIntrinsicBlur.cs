// Stand-in for android.renderscript.ScriptIntrinsicBlur: keeps input and radius (0 < radius <= 25, as on Android); no pixels.
namespace Android.Renderscripts
{
    public class ScriptIntrinsicBlur : Java.Lang.Object
    {
        public Allocation Input { get; private set; }
        public float Radius { get; private set; }

        /// <summary>
        /// Any element is accepted; Android throws unless it is U8 or U8_4.
        /// </summary>
        public static ScriptIntrinsicBlur Create(RenderScript rs, Element e) => new ScriptIntrinsicBlur();

        public void SetInput(Allocation input) => Input = input;

        public void SetRadius(float radius)
        {
            if (radius <= 0 || radius > 25)
                throw new Java.Lang.IllegalArgumentException("Radius out of range (0 < r <= 25).");
            Radius = radius;
        }

        public void ForEach(Allocation output) { }

        public void Destroy() { }
    }
}
