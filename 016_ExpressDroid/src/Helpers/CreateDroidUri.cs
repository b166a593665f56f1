/*
 * Builds Android dial and mail URIs from plain strings, returning null when the number or address
 * is null or empty.
 */
using Android.Net;
using Express.Extensions;

namespace Express.Droid.Helpers
{
    public class CreateDroidUri
    {        
        public static Uri CreatePhoneUri(string phoneNumber)
        {
            if (!phoneNumber.IsNullOrEmpty())
            {
                // The phone number is not encoded and follows the prefix as given.
                return Uri.Parse("tel: " + phoneNumber);
            }

            return null;
        }

        public static Uri CreateMailUri(string emailAddress, string subject = null)
        {
            if (!emailAddress.IsNullOrEmpty())
            {
                if (!subject.IsNullOrEmpty())
                {
                    // Only the address is encoded; the subject is appended as given.
                    return Uri.Parse("mailto:" + Uri.Encode(emailAddress) + "?subject=" + subject);
                }

                return Uri.Parse("mailto:" + Uri.Encode(emailAddress));
            }

            return null;
        }
    }
}
