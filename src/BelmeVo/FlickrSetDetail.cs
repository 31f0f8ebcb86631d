/*
 * Shows cached Flickr photosets in a swipeable pager. OnCreate rebuilds one PhotoSetData per
 * cached set ID into the static records list, starts workerThread on downloadRemaining, then gives
 * records to the ViewPager's adapter and opens the page index from the intent. OnBackPressed
 * clears keepGoing and waits for workerThread to finish before the base back handling runs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Support.V4.Util;
using Android.Support.V4.View;
using Android.Widget;
using Brirorex.Mobile.Framework;
using QuavoDex;

namespace BelmeVo
{
	[Activity(Label = "My Activity")]
	public partial class FlickrSetDetail : MediaFragmentActivity
	{
        static string photosetID;
		/// <summary>
		/// Static, so it outlives the activity; OnCreate clears and refills it, and the adapter
		/// gets this same list object.
		/// </summary>
		private static List<PhotoSetData> records = new List<PhotoSetData>();
        private static ViewPager vp;
        private static PhotoSetCache cachedPhotoSets;
        /// <summary>
        /// Set false only in OnBackPressed, just before it waits on workerThread.
        /// </summary>
        private bool keepGoing = true;
        private Thread workerThread;


        protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			//Set requested window format
			this.RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);

			//Set the view
			SetContentView(Resource.Layout.photoSetLayout);

			var progress = ProgressDialog.Show(this, "", "Loading...");

			//Get extras
			Logger.WriteLineDebugging("Getting extras");
			var title = Intent.GetStringExtra("title");
			var selectedPhotoList = Intent.GetIntExtra("selectedPhotoList", 0);

			//Get the cache
			var oldCache = new PersistentCache2();
			Logger.WriteLineDebugging("Getting cached data");
			// A null result takes the else branch, which shows nothing but a toast.
			cachedPhotoSets = (PhotoSetCache)oldCache.GetValueEvenIfExpired(AppConstants.MainesFlickrID);

			//Overwrite our Settings cache with our local, larger cache
			int cacheSize = 4096 * 1024;
			// 4096 * 1024 = 4,194,304, given to the new LruCache as its maximum size.
			SettingsAccessor.flickrCache = new LruCache(cacheSize);

			if (cachedPhotoSets != null)
			{
				records.Clear();
				for (int i = 0; i < cachedPhotoSets.photoSetIDs.Count; i++)
				{
					// Each set's record is stored under the same ID prefix plus its set ID, so
					// records[i] matches photoSetIDs[i].
					var record = oldCache.GetValueEvenIfExpired(AppConstants.MainesFlickrID + (string)cachedPhotoSets.photoSetIDs[i]);
					Logger.WriteLineDebugging(record.ToString());
					records.Add((PhotoSetData)record);
					Logger.WriteLineDebugging(records[i].title + ", Index: " + i);
				}
				
				//Start repopulating cache
                workerThread = new Thread(new ParameterizedThreadStart(this.downloadRemaining));
				
				// Start() with no argument passes null to downloadRemaining, and the thread runs
				// while the pager is still being set up.
				workerThread.Start();
				
				Logger.WriteLineDebugging("Getting viewpager");
				vp = FindViewById<ViewPager>(Resource.Id.pager);
				vp.Adapter = new FlickrSetDetailAdapter (this.SupportFragmentManager, records);
				vp.SetCurrentItem (selectedPhotoList, false);
				progress.Dismiss ();
			}
			else
			{
				// Without a cached set list nothing is shown; the progress dialog goes so Back can leave.
				progress.Dismiss ();
				Toast.MakeText (this, "cachedPhotosets is empty", ToastLength.Short).Show ();
			}
        }

    protected override void OnRestart()
		{
			Logger.WriteLineDebugging ("FlickrSetDetail: Entering onRestart");
			base.OnRestart();
			Logger.WriteLineDebugging ("FlickrSetDetail: Leaving onRestart");
		}
		
		public override void OnBackPressed()
		{
            keepGoing = false;
            // workerThread stays null when OnCreate found no cache, so there is nothing to wait
            // for.
            if (workerThread != null)
            {
                Logger.WriteLineDebugging("Checking on worker thread: " + workerThread.IsAlive);
                //Make sure we've stopped loading
                while (workerThread.IsAlive)
                {
                    Logger.WriteLineDebugging("FlickrSetDetail: Waiting for workerthread to shut down.");
                }
            }
			base.OnBackPressed();
            Logger.WriteLineDebugging("Leaving OnBackPressed");
			
		}
	}
}
