/*
 * Declares remote notification calls wrapped in Response results; fetching defaults to
 * CachedRequestMode.Auto, while read, feedback and delete each act on one notification id and
 * return a non-generic Response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.MobileApi.Dto.Interfaces.Notifications;
using Express.Services.Data.Impl.Rest;

namespace Express.Interfaces
{
    public interface IMessagesService
    {
        Task<Response<IEnumerable<INotificationWithPayload>>> GetNotifications(
            CachedRequestMode mode = CachedRequestMode.Auto);

        Task<Response> MarkNotificationAsRead(int notificaionId);

        Task<Response> SendFeedback(int notificaionId, IFeedbackPayload payload);

        Task<Response> DeleteNotification(int notificaionId);
    }
}
