/*
 * Derives a tracked job's display label and colour from its status flags, plus whether the job is
 * filled or expired.
 */
using Express.Configuration;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Splat;

namespace Express.Helpers
{
    public static class JobsStateHelper
    {
        public static string GetCurrentName(this TrackedJobStatus status, bool IsFilled, bool IsExpired)
        {
            var statusText = string.Empty;

            // Flags are checked from most to least advanced, so only the highest one names the
            // status: Applied | Saved | Viewed gives Applied. When no flag matches, the label is
            // an empty string.
            if (status.HasFlag(TrackedJobStatus.InterviewBooked)) { statusText = Resources.General.InterviewBooked; }
            else if (status.HasFlag(TrackedJobStatus.Applied)) { statusText = Resources.General.Applied; }
            else if (status.HasFlag(TrackedJobStatus.Saved)) { statusText = Resources.General.Saved; }
            else if (status.HasFlag(TrackedJobStatus.Viewed)) { statusText = Resources.General.Viewed; }
            // A filled or expired job shows Filled whatever its flags are, overriding the label
            // chosen above.
            if (IsFilled || IsExpired) { statusText = Resources.General.Filled; }
            return statusText;
        }

        public static SplatColor GetCurrentColor(this TrackedJobStatus status, bool IsFilled, bool IsExpired)
        {
            var statusColor = SplatColor.FromKnownColor(KnownColor.Transparent);

            // Filled or expired jobs turn grey before any flag is looked at.
            if (IsFilled || IsExpired)
            {
                return ExpressColor.StatusGrey();
            }

            // Saved, Applied and InterviewBooked all share the green. Viewed alone gives slate
            // grey, and with no matching flag the colour stays transparent.
            if (status.HasFlag(TrackedJobStatus.Saved)
                || status.HasFlag(TrackedJobStatus.Applied)
                || status.HasFlag(TrackedJobStatus.InterviewBooked))
            {
                statusColor = ExpressColor.BottomViewGreen();
            }
            else if (status.HasFlag(TrackedJobStatus.Viewed))
            {
                statusColor = SplatColor.FromKnownColor(KnownColor.SlateGray);
            }

            return statusColor;
        }

        public static bool IsApplied(this TrackedJobStatus jobStatus) => jobStatus.HasFlag(TrackedJobStatus.Applied);
        public static bool IsSaved(this TrackedJobStatus jobStatus) => jobStatus.HasFlag(TrackedJobStatus.Saved);
    }
}
