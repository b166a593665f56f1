/*
 * A messenger message carrying one flag, set at construction, that tells subscribers whether
 * unsubmitted timecards exist.
 */
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
    public class TabBarBadgeMyJobsMessage : MvxMessage
    {
        public bool ExistUnsubmittedTimecards { get; set; }

        public TabBarBadgeMyJobsMessage(object sender, bool existUnsubmittedTimecards) : base(sender)
        {
            ExistUnsubmittedTimecards = existUnsubmittedTimecards;
        }
    }
}
