/*
 * Kinds of protocol for device data; UNKNOWN is last, so the default value is P_SOFT, not UNKNOWN.
 */
namespace galratro.domain
{
    public enum Protocol
    {
        P_SOFT,
        P_CLOUD_API,
        P_FORA_BLE,
        P_MIBAND,
        P_MISFIT,
        P_GARMIN,
        P_OMRON_CONNECT,
        UNKNOWN
    }
}
