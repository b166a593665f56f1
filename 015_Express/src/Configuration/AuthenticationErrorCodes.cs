namespace Express.Configuration
{
    /// <summary>
    /// Texts found in a sign-in provider's error when the token's time window does not fit.
    /// </summary>
    public static class AuthenticationErrorCodes
    {
        public const string SecurityTokenExpired = "SecurityTokenExpired";
        public const string SecurityTokenNotYetValid = "SecurityTokenNotYetValid";
    }
}
