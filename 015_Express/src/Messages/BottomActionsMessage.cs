/*
 * Carries a BottomAction and an id through the MvvmCross messenger; the constructor throws for a
 * SwipeDelete sent without an explicit id.
 */
using System;
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
	/// <summary>
	/// Message to inform when Bottom Actions should be displayed
	/// </summary>
	public class BottomActionsMessage : MvxMessage
	{
		public BottomAction Action { get; }
		public int Id { get; }

		public BottomActionsMessage(object sender, BottomAction action, int id = -1) : base(sender)
		{
			// The default id is -1, so a SwipeDelete must always name the item it removes.
			if (action == BottomAction.SwipeDelete && id == -1) 
			{
				throw new ArgumentOutOfRangeException("id", "Please specify the Id associated with the job/office to be removed when swiping");
			}

			this.Action = action;
			this.Id = id;
		}
	}
}
