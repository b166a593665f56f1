/*
 * A TimeCardEvent with an extra IsPlaceholder flag that marks placeholder entries.
 */
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;

namespace Express.Models.TimeCard
{
    public class TimeCardEventWithPlaceholder : TimeCardEvent
    {
        public bool IsPlaceholder { get; set; }
    }
}
