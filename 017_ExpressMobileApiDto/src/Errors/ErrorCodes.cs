namespace Express.MobileApi.Dto.Errors
{
    public static class ErrorCodes
    {
        /// <summary>
        /// Error code strings the API returns for timesheets.
        /// </summary>
        public static class TimeSheets
        {
            /// <summary>
            /// Check error clock in for details
            /// </summary>
            public const string Conflict = "TS123";
        }
    }
}
