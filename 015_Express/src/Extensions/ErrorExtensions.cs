/*
 * Classifies a REST Error by comparing its message code with fixed strings; a null error or a null
 * message yields false.
 */
using Express.Services.Data.Impl.Rest;

namespace Express.Extensions
{
    public static class ErrorExtensions
    {
        public static bool IsNoConnectivity(this Error error) => error?.ErrorMessage?.Code == "418";
        public static bool IsUnsupportedNetwork(this Error error) => error?.ErrorMessage?.Code == "42";
    }
}
