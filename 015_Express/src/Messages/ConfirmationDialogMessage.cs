/*
 * A messenger message reporting a Confirm or Cancel choice and the id it concerns; the defaults
 * are Cancel and -1, so a message built with only a sender reads as a cancellation.
 */
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{

	public class ConfirmationDialogMessage : MvxMessage
	{
		public enum ConfirmationAction
		{
			Confirm,
			Cancel
		}

		public ConfirmationAction Action { get; private set; }

		public int ObjectId { get; private set; }

		public ConfirmationDialogMessage(object sender, ConfirmationAction action = ConfirmationAction.Cancel, int objectId = -1)
			: base(sender)
		{
			Action = action;
			ObjectId = objectId;
		}
	}
}
