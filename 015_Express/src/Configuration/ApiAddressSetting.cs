using System;

namespace Express.Configuration
{
    /// <summary>
    /// Base address of the Express Mobile API for the environments whose address the code does not
    /// name (production, production staging, development). Read from the EXPRESS_API_BASE_ADDRESS
    /// environment variable; a run or test may also set it directly.
    /// </summary>
    public static class ApiAddressSetting
    {
        public const string VariableName = "EXPRESS_API_BASE_ADDRESS";

        private static string _baseWebApiAddress;

        public static string BaseWebApiAddress
        {
            get => _baseWebApiAddress ?? Environment.GetEnvironmentVariable(VariableName) ?? "http://127.0.0.1:5080";
            set => _baseWebApiAddress = value?.TrimEnd('/');
        }
    }
}
