/*
 * Social login providers, with None as the zero default value.
 */
namespace Express.Models.Authentication
{
    public enum SocialProvider
    {
        None,
        Facebook,
        LinkedIn,
        Apple
    }
}
