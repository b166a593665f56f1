/*
 * Sends a push notification token packed in RegisterParams and returns only a status Response.
 */
using System.Threading.Tasks;
using Express.MobileApi.Dto.Parameters.Notification;
using Express.Services.Data.Impl.Rest;

namespace Express.Services.Data
{
    public interface ISendPushNotificationTokenService
    {
        Task<Response> SendToken(RegisterParams registerParams);
    }
}
