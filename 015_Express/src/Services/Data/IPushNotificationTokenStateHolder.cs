/*
 * Holds a settable push token and a flag that marks it registered.
 */
namespace Express.Services.Data
{
    public interface IPushNotificationTokenStateHolder
    {
        string NotificationToken { get; set; }

        bool NotificationTokenRegistered { get; set; }
    }
}
