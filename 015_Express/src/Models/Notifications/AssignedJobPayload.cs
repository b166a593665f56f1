/*
 * Notification payload that carries the key of an assigned job.
 */
using Express.MobileApi.Dto.Interfaces.Notifications;

namespace Express.Models.Notifications
{
    public class AssignedJobPayload : IAssignedJobPayload
    {
        public string Key { get; set; }
    }
}
