// Stand-in for the Plugin.Fingerprint device implementation: this machine has no fingerprint sensor, so it is not
// available and authentication answers NotAvailable.
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public class FingerprintImplementation : IFingerprint
    {
        public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false)
        {
            return Task.FromResult(false);
        }

        public Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false)
        {
            return Task.FromResult(FingerprintAvailability.NoSensor);
        }

        public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new FingerprintAuthenticationResult
            {
                Status = FingerprintAuthenticationResultStatus.NotAvailable,
                ErrorMessage = "Fingerprint not available"
            });
        }
    }
}
