/*
 * A messenger message whose Position is set after construction and stays zero until then.
 */
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
	public class ScrollMessage : MvxMessage
	{
		public int Position { get; set; }
		public ScrollMessage(object sender) : base(sender)
		{
		}
	}
}
