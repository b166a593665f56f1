/*
 * Supplies header name-value pairs: a secured header, a device id header, and a list of user agent
 * headers.
 */
using System.Collections.Generic;

namespace Express.Services.Data
{
    public interface IHeadersProviderService
    {
        KeyValuePair<string, string> GetSecuredHeader();

        List<KeyValuePair<string, string>> GetUserAgentHeaders();

        KeyValuePair<string, string> GetDeviceIdHeader();
    }
}
