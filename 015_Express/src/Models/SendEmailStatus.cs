/*
 * Outcome of an email attempt: sent, no contact data, or unsupported.
 */
namespace Express.Models
{
    public enum SendEmailStatus
    {
        EmailHasBeenSentSuccessfully,
        NoPhoneOrEmailMessage,
        EmailNotSupported
    }
}
