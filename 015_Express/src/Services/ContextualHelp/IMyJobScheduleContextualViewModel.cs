/*
 * Reports the positions of four job schedule elements as ContextualHelpElementData, for contextual
 * help to point at.
 */
using Express.Services.ContextualHelp.Impl;
namespace Express.Services.ContextualHelp
{
    public interface IMyJobScheduleContextualViewModel : IContextualHelpViewModel
    {
        ContextualHelpElementData GetClockInToCurrentShiftPosition();
        ContextualHelpElementData GetCurrentTimePosition();
        ContextualHelpElementData GetFirstScheduledDayDotPosition();
        ContextualHelpElementData GetClockOutPosition();
    }
}
