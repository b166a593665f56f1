/*
 * A messenger message carrying one flag, set at construction, that tells subscribers whether to
 * center the map.
 */
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
	public class JobFetchResultMessage : MvxMessage
	{
		public bool ShouldCenterOnMap { get; set; }
		public JobFetchResultMessage(object sender, bool shouldCenter) : base(sender)
		{
			ShouldCenterOnMap = shouldCenter;
		}
	}
}
