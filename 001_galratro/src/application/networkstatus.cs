/*
 * Whether the network is reachable, and over carrier data or Wi-Fi; NotReachable is the default.
 */
namespace galratro.application
{
	public enum NetworkStatus
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaWiFiNetwork
	}
}
