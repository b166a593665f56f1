using Express.MobileApi.Dto.Interfaces.Settings;
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
    public class ShowSweepstakeMessage : MvxMessage
    {
        // true to just open popup
        // false to update view
        public bool ShowPopUp { get; set; }

        public ISweepstake Sweepstake { get; set; }

        public ShowSweepstakeMessage(object sender) : base(sender) {}
    }
}
