/*
 * A messenger message with no payload beyond its sender; subscribers act on its type alone.
 */
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
	public class UpdateListingsViewItemsMessage : MvxMessage
	{
		public UpdateListingsViewItemsMessage(object sender) : base(sender)
		{ 
		}
	}
}
