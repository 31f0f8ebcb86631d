/*
 * Shows Flickr photo sets as grid cells, each with a title and a thumbnail. The constructor starts
 * a worker thread that walks the sets in order. For each set missing a thumbnail URL, the worker
 * resolves it through Flickr's photos.getSizes REST call and caches the updated set. It then
 * downloads the thumbnail and stores the bitmap in primaryPics, keyed by set Id. GetView reads
 * primaryPics under the same lock, so cells fill in as the worker posts NotifyDataSetChanged to
 * the UI thread. stopWorkerThread clears keepGoing, which ends the loop after the current set and
 * stops further refreshes.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using QuavoDex;
using MediaKit;
using Brirorex.Mobile.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Json;

namespace BelmeVo
{
	class FlickrGridViewAdapter : BaseAdapter {

       Activity context;
        PersistentCache2 _cache = new PersistentCache2();
        private List<PhotoSetData> items;
		private int total;
		private Bitmap[] tempImages;
		/// <summary>
		/// Shared by the worker thread and the UI thread; every access locks on this dictionary
		/// itself.
		/// </summary>
		private Dictionary<String, Bitmap> primaryPics = new Dictionary<string, Bitmap>();

		public FlickrGridViewAdapter(Activity c, List<PhotoSetData> data, int totalNumberOfItems)
		{
			context = c;
			this.items = data;
			this.total = totalNumberOfItems;
			tempImages = new Bitmap[items.Count];
			// The worker starts inside the constructor, so items must already be complete and
			// non-null when the adapter is built.
			workerThread = new Thread(new ThreadStart(downloadImagesInOrder));
			workerThread.Start();
		}

		public override int Count
		{
			get
			{
				Logger.WriteLineDebugging("Calling Count: " + items.Count);
				return items.Count;
			}
		}

		private ImageView imv;
		private Thread workerThread;

		public override Java.Lang.Object GetItem(int position)
		{
			Logger.WriteLineDebugging("GetItem Called position: " + position);
			// Always returns null, so item lookups through the adapter yield no data; cells are
			// built from items directly.
			return null;
		}

		public override long GetItemId(int position)
		{
			Logger.WriteLineDebugging("GetItemId called position: " + position);
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			if (view == null) // no view to re-use, create new
			{
				view = context.LayoutInflater.Inflate(Resource.Layout.flickrgridurl, null);
				// The Tag holds the position this cell was last bound to and is updated whenever a
				// recycled cell is rebound.
				view.Tag = position;
			}
				
			view.FindViewById<TextView>(Resource.Id.textView1).Text = items[position].title;
			int viewTag = (int)view.Tag;
			Logger.WriteLineDebugging("Got view with tag " + viewTag + " at position " + position);
			if (viewTag != position)
				view.Tag = position;
			imv = view.FindViewById<ImageView>(Resource.Id.imageView1);

			// Cleared first so a recycled cell does not show the previous set's thumbnail while
			// its own is still missing.
			imv.SetImageBitmap(null);
			// The worker thread adds to primaryPics, so it is read and written under its lock.
			lock (primaryPics)
			{
				if(primaryPics.ContainsKey(items[position].Id))
				{
					Logger.WriteLineDebugging("Image found and loading it on the placeholder for position " + (1 + position));
					imv.SetImageBitmap(primaryPics[items[position].Id]);
				}
			}

			return view;
		}

		/// <summary>
		/// Walks items in order on the worker thread, fetching each missing thumbnail URL, then the
		/// bitmap, and refreshing the grid after every seventh download and once at the end.
		/// </summary>
		private void downloadImagesInOrder()
		{
			// i walks items in order; j counts downloads since the last grid refresh.
			int i = 0;
			int j = 0;

			while (keepGoing && i < items.Count)
			{
				try
				{
					// The size lookup only happens when the URL is null or empty; sets that
					// already carry one skip the network call.
					if (items[i].primaryUrl == "" ||
						items[i].primaryUrl == null)
					{
						string url = "http://api.flickr.com/services/rest/?method=flickr.photos.getSizes&api_key=" + AppConstants.FlickrAPIKey + "&photo_id=" + items[i].primary + "&format=json&nojsoncallback=1";

						string writtenBack = (new WebClient()).DownloadString(url);
						Logger.WriteLineDebugging("Call for primary url made " + (i + 1));

						JsonObject jsonValue = JsonValue.Parse(writtenBack) as JsonObject;
						JsonObject sizes = jsonValue["sizes"] as JsonObject;
						JsonArray sizeArray = sizes["size"] as JsonArray;

						string primarySquareLarge = "";
						string primaryMedium = "";

						// All sizes are scanned, and the last entry with a matching label wins. A
						// label that never appears leaves its URL as "".
						for (int j2 = 0; j2 < sizeArray.Count; j2++)
						{
							JsonObject tempObj = sizeArray[j2] as JsonObject;

							if ((string)tempObj["label"] == "Large Square")
							{
								primarySquareLarge = (string)tempObj["source"];
							}

							if ((string)tempObj["label"] == "Medium")
							{
								primaryMedium = (string)tempObj["source"];
							}
						}

						items[i].primaryUrl = primarySquareLarge;
						items[i].primaryLargeUrl = primaryMedium;
						// The updated set is cached under MainesFlickrID followed by the set Id.
						_cache.Add(AppConstants.MainesFlickrID + items[i].Id, items[i]);
					}
					string thumbFilePath = DownloadedFilesCache.GetOrDownloadFile2(items[i].primaryUrl);
					Bitmap thumbnail = BitmapFactory.DecodeFile(thumbFilePath);
					lock (primaryPics)
					{
						// Dictionary.Add throws on a duplicate set Id; the catch below logs it and
						// the loop moves on.
						if (!primaryPics.ContainsValue(thumbnail))
							primaryPics.Add(items[i].Id, thumbnail);
					}
					// Trace: j goes 0, 1, ... 6 over seven downloads. On the seventh, j is 6, so
					// the grid refreshes and j resets to 0.
					if (j > 5)
					{
						if (keepGoing && (this != null))
						{
							context.RunOnUiThread(NotifyDataSetChanged);
						}
						j = 0;
					}
					else
					{
						j++;
					}
				}
				catch(Exception ex)
				{
					// A failure for one set (network, JSON or decode) is logged and skipped. The
					// finally still advances i, so the loop continues with the next set.
					Logger.WriteLineDebugging("downloading images in order " + ex);
				}
				finally
				{
					i++;
				}
			}
			// The thumbnails downloaded since the last refresh of seven are shown too.
			if (keepGoing)
			{
				context.RunOnUiThread(NotifyDataSetChanged);
			}
		}

		/// <summary>
		/// Only sets the flag; a download already in progress finishes before the loop checks
		/// keepGoing.
		/// </summary>
		public void stopWorkerThread()
		{
			this.keepGoing = false;
		}

		bool keepGoing = true;

		private class otherState {
			public View container;
			public int position;
		};
	}
}
