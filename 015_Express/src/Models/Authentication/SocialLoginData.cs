/*
 * Builds a user's name, email, phone and email-verified flag from a string dictionary of social
 * sign-in claims. The given and family name keys are required; email, email_verified and phone are
 * read only when present.
 */
using System;
using System.Collections.Generic;

namespace Express.Models.Authentication
{
    public class SocialLoginData
    {
        private const string GivenKey = "given_name";
        private const string FamilyKey = "family_name";
        private const string EmailKey = "email";
        private const string EmailVerifiedKey = "email_verified";
        private const string PhoneNumberKey = "phone";

        /// <summary>
        /// Defaults to true, so a claim set without email_verified counts as verified.
        /// </summary>
        public bool EmailVerified { get; set; } = true;

        public SocialLoginData()
        { }

        public SocialLoginData(IDictionary<string, string> data)
        {
            // Throws ArgumentException when either name key is missing; a null dictionary throws
            // NullReferenceException from ContainsKey instead.
            if (!data.ContainsKey(GivenKey) || !data.ContainsKey(FamilyKey))
            {
                throw new ArgumentException("Unable to create SocialLoginData: missing key infomation");
            }

            FirstName = data[GivenKey];
            LastName = data[FamilyKey];
            if (data.ContainsKey(EmailKey))
            {
                Email = data[EmailKey];
            }

            if (data.ContainsKey(EmailVerifiedKey))
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case and throws
                // FormatException for other text such as "1".
                EmailVerified = Convert.ToBoolean(data[EmailVerifiedKey]);
            }

            if (data.ContainsKey(PhoneNumberKey))
            {
                PhoneNumber = data[PhoneNumberKey];
            }
        }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
    }
}
