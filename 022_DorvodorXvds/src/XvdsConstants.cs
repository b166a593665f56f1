/*
 * Fixed text lengths; LongTextLength sizes the dictionary and freeze-frame name buffers.
 */
namespace Dorvodor.Xvds
{
	public class XvdsConstants
	{
		public const int ShortTextLength = 21;

        public const int AlternateTextLength = 51;

        public const int LongTextLength = 256;

        public const int MaxStringParamLength = 1024;
	};
}
