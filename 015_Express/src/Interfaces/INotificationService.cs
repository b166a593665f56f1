/*
 * Declares handling a notification's action and dispatching a local notification, the latter also
 * taking a data string.
 */
using Express.MobileApi.Dto.Interfaces.Notifications;

namespace Express.Interfaces
{
    public interface INotificationService
    {
        void HandleNotificationAction(INotificationWithPayload notification);

        void DispatchLocalNotificationWithPayload(INotificationWithPayload notification, string dataString);
    }
}
