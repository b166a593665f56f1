/*
 * Parses raw notification data into a notification, then builds its payload. The payload comes
 * back either as IPayload or as a concrete payload type that must have a parameterless
 * constructor.
 */
using Express.MobileApi.Dto.Interfaces.Notifications;

namespace Express.Services.Notifications
{
    public interface INotificationFactory
    {
        INotificationWithPayload CreateNotification(string data);

        IPayload CreateNotificationPayload(INotificationWithPayload notification);

        T CreateNotificationPayload<T>(INotificationWithPayload notification) 
            where T : IPayload, new();
    }
}
