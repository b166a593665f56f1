/*
 * A messenger message with no payload beyond its sender; subscribers act on its type alone.
 */
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
	public class HideSearchMessage : MvxMessage 
	{
		public HideSearchMessage(object sender) : base(sender)
		{
		}
	}
}
