using System;
using Brirorex.Mobile.Framework;
using QuavoDex;

namespace BelmeVo
{
	public partial class FlickrSetDetail
	{
		/// <summary>
		/// Runs on workerThread: fetches the cover URLs of the sets that have none yet and caches
		/// each set again. Stops between sets once OnBackPressed clears keepGoing.
		/// </summary>
		private void downloadRemaining(object state)
		{
			FlickrWebService fws = new FlickrWebService(AppConstants.FlickrAPIKey);
			int i = 0;
			while (keepGoing && i < records.Count)
			{
				if (records[i].primaryLargeUrl == null || records[i].primaryLargeUrl == "")
				{
					Logger.WriteLineDebugging("FlickrSetDetail: downloading cover of " + records[i].title);
					fws.DownloadRemainingPhotos(records, i);
				}
				i++;
			}
		}
	}
}
