namespace Express.Services.Data
{
    /// <summary>
    /// Error codes the server returns in the error body.
    /// </summary>
    public static class ServerErrorCodes
    {
        public const string Forbidden = "Forbidden";
    }
}
