/*
 * Supplies HTTP header pairs for requests: an Authorization bearer header built from a token in
 * the secure store, device-info and language headers from the user agent service, and a DeviceId
 * header. The token's store key is derived from the device id, so both the token header and the
 * DeviceId header depend on the id that IDeviceIdService returns.
 */
using System.Collections.Generic;
using Express.Configuration;
using Express.Interfaces;
using Express.Services.Support;

namespace Express.Services.Data.Impl.Rest
{
    public class HeadersProviderService : IHeadersProviderService
    {
        private readonly IUserAgentService _userAgentService;
        private readonly ISecureStoreService _secureStoreService;
        private readonly IDeviceIdService _deviceIdService;

        public HeadersProviderService(IUserAgentService userAgentService,
            IDeviceIdService deviceIdService,
            ISecureStoreService secureStoreService)
        {
            _userAgentService = userAgentService;
            _deviceIdService = deviceIdService;
            _secureStoreService = secureStoreService;
        }

        public KeyValuePair<string, string> GetSecuredHeader()
        {
            var token = _secureStoreService.GetString(
                SecureStoreConstants.AuthTokenBasedOn(_deviceIdService.GetOrGenerateDeviceId()));
            // With no stored token, or an empty one, the result is a default pair whose key and
            // value are both null, so it names no header.
            return !string.IsNullOrEmpty(token)
                ? new KeyValuePair<string, string>("Authorization", $"Bearer {token}")
                : new KeyValuePair<string, string>();
        }

        public List<KeyValuePair<string, string>> GetUserAgentHeaders()
        {
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("DeviceInfo", _userAgentService.GetUserAgent()),
                new KeyValuePair<string, string>("Accept-Language", _userAgentService.GetLanguageValue())
            };
        }

        public KeyValuePair<string, string> GetDeviceIdHeader()
        {
            // The same device id that selects the stored token is also sent as its own header.
            return new KeyValuePair<string, string>("DeviceId", _deviceIdService.GetOrGenerateDeviceId());
        }
    }
}
