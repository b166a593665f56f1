/*
 * Holds Android resource ID constants in nested static classes, with missing-XML-documentation
 * warning 1591 turned off for these public members.
 */
#pragma warning disable 1591

namespace AppServices
{
	public partial class Resource
	{
		public partial class Style
		{
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Style() {
			}
		}
		
		public class Xml
		{
			// aapt resource value: 0x7f080000
			public const int file_paths = 2131230720;
			
			static Xml() {
				// The static constructor runs before first use of Xml, so ResourceIdManager
				// updates ID values first.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
