/*
 * A messenger message carrying a single FilterAction, set at construction and still replaceable
 * through its public setter.
 */
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
	public class JobSearchFilterMessage : MvxMessage
	{
		public FilterAction Action { get; set; }

		public JobSearchFilterMessage(object sender, FilterAction action) : base(sender)
		{
			Action = action;
		}
	}
}
