using Brirorex.Mobile.Framework;

namespace ZenleRen
{
	/// <summary>
	/// Internet connectvity types
	/// </summary>
	public enum NetworkStatus
	{
        /// <summary>
        /// No connection
        /// </summary>
		NotReachable,
        /// <summary>
        /// Carrier data connections.
        /// </summary>
		ReachableViaCarrierDataNetwork,
        /// <summary>
        /// Wifi connections.
        /// </summary>
		ReachableViaWiFiNetwork
	}
}
