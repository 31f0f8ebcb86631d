using System;

namespace Brirorex.Mobile.Framework
{
	/// <summary>
	/// The app's constants: log tag, settings file, Flickr account, and the web service URL
	/// rewrite, which hands on to the app's own constants in QuavoDexShared.
	/// </summary>
	public static class AppConstants
	{
		public const string AndroidLogTag = "MediaKit";

		public const string SharedPreferencesKey = "MediaKitSettings";

		// One Flickr account: sets are cached under MainesFlickrID and read back under JalnenorFlickrID.
		public const string FlickrAPIKey = "mediakit-flickr-key";
		public const string MainesFlickrID = "12345678@N00";
		public const string JalnenorFlickrID = "12345678@N00";

		/// <summary>
		/// Photos asked for per page of a photo set.
		/// </summary>
		public const int NumOfPhotos = 10;

		public static string GetAlternateWebServiceUrl(string defaultWebServiceUrl)
		{
			return QuavoDexShared.AppConstants.GetAlternateWebServiceUrl(defaultWebServiceUrl);
		}
	}
}
