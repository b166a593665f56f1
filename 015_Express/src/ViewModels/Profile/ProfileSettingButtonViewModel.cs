/*
 * A settings button list item whose colour follows its type.
 */
using Express.Configuration;
using Splat;

namespace Express.ViewModels.Profile
{
    public class ProfileSettingButtonViewModel : ListItemViewModel
    {

        public enum ButtonType
        {
            DefaultGray,
            RemoveRed
        }

        public bool Enabled { get; set; }

        public ButtonType CurrentButtonType { get; set; }

        /// <summary>
        /// Computed on every read: RemoveRed maps to the default red, and any other type maps to
        /// blue-grey. Changing CurrentButtonType raises no change notification here.
        /// </summary>
        public SplatColor ButtonColor
        {
            get
            {
                switch (CurrentButtonType)
                {
                    case ButtonType.RemoveRed:
                        return ExpressColor.DefaultRed();
                    default:
                        return ExpressColor.BlueGrey();
                }
            }
        }
    }
}
