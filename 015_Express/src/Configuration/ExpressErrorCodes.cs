namespace Express.Configuration
{
    /// <summary>
    /// Error codes the Express Mobile API returns in the error body.
    /// </summary>
    public static class ExpressErrorCodes
    {
        public const string UsernameTaken = "UsernameTaken";
    }
}
