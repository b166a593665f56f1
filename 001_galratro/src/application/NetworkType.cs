/*
 * Kinds of network link; Unknown, being first, is the default value.
 */
namespace galratro.application
{
    public enum NetworkType
    {
        Unknown,
        Wifi,
        GSM2G,
        GSM3G,
        GSM4G
    }
}
