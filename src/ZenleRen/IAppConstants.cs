using Brirorex.Mobile.Framework;

namespace ZenleRen
{
	/// <summary>
	/// Each app will have its own constants file that implements this interface.
	/// </summary>
	public interface IAppConstants
	{
		/// <summary>
		/// Receives the default web service URL and returns the URL to use in its place.
		/// </summary>
		string GetAlternateWebServiceUrlWorker(string defaultWebServiceUrl);
	}
}
