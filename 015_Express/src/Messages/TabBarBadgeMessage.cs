/*
 * A messenger message giving a badge number for one tab bar section, using the TabBarSections enum
 * nested in TabBarSectionMessage.
 */
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
    public class TabBarBadgeMessage : MvxMessage
    {
        public TabBarSectionMessage.TabBarSections Section { get; set; }
        public int BadgeNumber { get; set; }

        public TabBarBadgeMessage(object sender, TabBarSectionMessage.TabBarSections section, int badgeNumber) : base(sender)
        {
            Section = section;
            BadgeNumber = badgeNumber;
        }
    }
}
