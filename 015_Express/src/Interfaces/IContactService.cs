/*
 * Declares placing a call and sending an email, where subject defaults to null.
 */
using Express.Models;

namespace Express.Interfaces
{
    public interface IContactService
    {
        bool CallPhoneNumber(string phoneNumber);

        SendEmailStatus SendEmail(string emailAddress, string subject = null);
    }
}
