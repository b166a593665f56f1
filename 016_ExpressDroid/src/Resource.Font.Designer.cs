#pragma warning disable 1591

namespace Express.Droid
{
	public partial class Resource
	{
		public partial class Drawable
		{
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Drawable()
			{
			}
		}
		public class Font
		{
			// aapt resource value: 0x7f090000
			public const int fa_brands_regular_400 = 2131296256;
			// aapt resource value: 0x7f090001
			public const int fa_free_regular_400 = 2131296257;
			// aapt resource value: 0x7f090002
			public const int fa_free_solid_900 = 2131296258;
			// aapt resource value: 0x7f090003
			public const int font_icons = 2131296259;
			// aapt resource value: 0x7f090004
			public const int fontawesome = 2131296260;
			// aapt resource value: 0x7f090005
			public const int video_icon = 2131296261;
			static Font()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Font()
			{
			}
		}
	}
}
#pragma warning restore 1591
