using Android.Content;
using Android.Net;
using Brirorex.Mobile.Framework;

namespace ZenleRen
{
	/// <summary>
	/// The device's connectivity, read from its ConnectivityManager through the current activity.
	/// </summary>
	public static class Reachability
	{
		/// <summary>
		/// True when the device has an active network. Only checks that one exists, not that it
		/// is connected or can reach a given server.
		/// </summary>
		public static bool IsDefaultNetworkAvailable()
		{
			ConnectivityManager connectivityManager
				= (ConnectivityManager)SettingsAccessor.CurrentActivity.GetSystemService(Context.ConnectivityService);
			NetworkInfo activeNetworkInfo = connectivityManager.ActiveNetworkInfo;
			return activeNetworkInfo != null;
		}
	}
}
