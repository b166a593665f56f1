/*
 * Extends the profile setting button with a settable Visible flag.
 */
using Express.ViewModels.Profile;

namespace Express.ViewModels.MyJobs
{
    public class EditHoursClearButtonViewModel : ProfileSettingButtonViewModel
    {
        public bool Visible { get; set; }
    }
}
