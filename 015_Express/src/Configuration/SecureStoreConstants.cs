namespace Express.Configuration
{
    /// <summary>
    /// Keys under which the credentials and tokens are kept in the secure store; each key is bound
    /// to the device id, so values stored for another device id are not read.
    /// </summary>
    public static class SecureStoreConstants
    {
        public static string UsernameBasedOn(string deviceId) => $"Username_{deviceId}";

        public static string PasswordBasedOn(string deviceId) => $"Password_{deviceId}";

        public static string PasswordHashBasedOn(string deviceId) => $"PasswordHash_{deviceId}";

        public static string AuthTokenBasedOn(string deviceId) => $"AuthToken_{deviceId}";

        public static string RefreshTokenBasedOn(string deviceId) => $"RefreshToken_{deviceId}";
    }
}
