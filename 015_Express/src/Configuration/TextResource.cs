/*
 * Each constant's value is the same text as its name, so callers pass TextResource.Name to the
 * resource lookup. Changing a value means pointing it at a different resource entry.
 */
namespace Express.Configuration
{
    /// <summary>
    /// Keys of the General resources used by the personal information forms; each value is its key.
    /// </summary>
    public static class TextResource
    {
        /// <summary>
        /// Cancel is also defined, with the same value, in TranslationKeys.
        /// </summary>
        public const string Cancel = "Cancel";
        public const string ConfirmEmailAddress = "ConfirmEmailAddress";
        public const string EmailAddress = "EmailAddress";
        public const string FirstName = "FirstName";
        public const string InvalidInput = "InvalidInput";
        public const string LastName = "LastName";
        public const string Loading = "Loading";
        public const string Next = "Next";
        public const string Optional = "Optional";
        public const string Or = "Or";
        public const string PhoneNumber = "PhoneNumber";
        /// <summary>
        /// PleaseWait is also defined in BaseResources, and Loading in two other key classes. Each
        /// of these duplicates names the same resource entry.
        /// </summary>
        public const string PleaseWait = "PleaseWait";
        public const string PreferredContactMethod = "PreferredContactMethod";
        public const string Save = "Save";
        public const string Saved = "Saved";
        public const string TellUsAFewThingsAboutYou = "TellUsAFewThingsAboutYou";
        public const string ValidationEmailConfirmFailed = "ValidationEmailConfirmFailed";
    }
}
