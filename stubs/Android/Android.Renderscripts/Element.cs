// Stand-in for android.renderscript.Element.
namespace Android.Renderscripts
{
    public class Element : Java.Lang.Object
    {
        /// <summary>
        /// Ignores rs, whereas Android returns one element cached per RenderScript context.
        /// </summary>
        public static Element U8_4(RenderScript rs) => new Element();
    }
}
