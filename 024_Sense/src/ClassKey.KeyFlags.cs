namespace Sense
{
	public partial class ClassKey
	{
		/// <summary>
		/// Layout bits of a key's Flags, the same bits as the button flags in Sense.KeyFlags
		/// (the size and weight bits 1, 2, 8, 16 and 262144 are read by SetFlags).
		/// </summary>
		public static class KeyFlags
		{
			public const int TEXT_ALIGN_LEFT = (int)Sense.KeyFlags.AlignLeft;
			public const int TEXT_ALIGN_BOTTOM = (int)Sense.KeyFlags.AlignBottom;
			public const int ICON_SQUARE = (int)Sense.KeyFlags.CenterImage;
			public const int ICON_FULL = (int)Sense.KeyFlags.StretchImage;
		}
	}
}
