/*
 * Holds the display data for one availability status row, namely a title color, a start date
 * string and office information, on top of the list item base.
 */
using Express.Interfaces.Dialog;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using Express.Services.Dialog.Parameters;
using MvvmCross.ViewModels;
using Splat;

namespace Express.ViewModels.Profile
{
    public class AvailabilityStatusSummaryViewModel : ListItemViewModel
    {
        public SplatColor TitleColor { get; set; }

        public string StartDate { get; set; }

        public string OfficeInformation { get; set; }
    }
}
