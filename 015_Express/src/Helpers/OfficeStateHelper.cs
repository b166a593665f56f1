/*
 * Derives a tracked office's display label and colour from its status flags, like the job status
 * helper but without a filled state.
 */
using Express.Configuration;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Splat;

namespace Express.Helpers
{
    public static class OfficeStateHelper
    {
        public static string GetCurrentName(this TrackedOfficeStatus status)
        {
            var statusText = string.Empty;
            // Applied wins over Saved when both flags are set. With neither flag, the label is an
            // empty string.
            if (status.HasFlag(TrackedOfficeStatus.Applied))
            {
                statusText = Resources.General.Applied;
            }
            else if (status.HasFlag(TrackedOfficeStatus.Saved))
            {
                statusText = Resources.General.Saved;
            }
            return statusText;
        }

        public static SplatColor GetCurrentColor(this TrackedOfficeStatus status)
        {
            var statusColor = SplatColor.FromKnownColor(KnownColor.Transparent);
            // Either flag gives the green; otherwise the colour stays transparent.
            if (status.HasFlag(TrackedOfficeStatus.Saved) || status.HasFlag(TrackedOfficeStatus.Applied))
            {
                statusColor = ExpressColor.BottomViewGreen();
            }
            return statusColor;
        }
    }
}
