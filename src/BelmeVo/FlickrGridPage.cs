using System;
using System.Json;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Brirorex.Mobile.Framework;
using QuavoDex;

using MediaKit;
using Android.Net;
using Android.Telephony;

namespace BelmeVo
{
    /// ------------------------------------------------------------------------------------------
    /// PhotoSetsGrid
    /// Entry point for photosets UI in MediaKitMD
    /// 
    /// Description: The page shows the albums in a grid. When the user is disconnected from
    /// the network, the previously cached albums are displayed.
    /// 
    /// ------------------------------------------------------------------------------------------
    

    public class FlickrGridPage : RelativeLayout
    {
        protected ImagesGridViewAdapter3 _listAdapter;
        private EmbassyPageRecord _pageDef;
        private MediaKit.FeedDefinition _feedDef;
        private ProgressDialog _progressDlg;

        // List to hold the PhotoSetData
        private List<PhotoSetData> photoset = new List<PhotoSetData>();

        // Accessor for the photosets
        FlickrPhotoSetAccessor fa = new FlickrPhotoSetAccessor(AppConstants.FlickrAPIKey, AppConstants.MainesFlickrID);

        // Flickr grid
        FlickrGridViewAdapter photoAdapter;
        GridView photogrid;

        private const int ALL = 0;

        // Will call the next screen
        Intent goToNextScreen;

        // Total number of PhotoSets
        private int totalNumberOfPhotoSets;
        private int NumberOfCachedPhotoSets;
        bool goingToNextActivity = false;

        bool downloadSuccessful = false;

        bool itemClickedFlag = true;

        // Unavailable when no network connection and no valid cache
        TextView unavailable;

        protected EmbassyPageRecord PageDef { get { return _pageDef; } }
        protected FeedDefinition FeedDef { get { return _feedDef; } }

        public EmbassyPageRecord PageDefinitionRecord
        {
            get { return _pageDef; }
        }

        public FlickrGridPage(Context context, EmbassyPageRecord page)
            : base(context)
        {
            Logger.DebugLoggingOn = true;
            Logger.WriteLineDebugging("Inside FlickrGridPage");
            // Inflate XML for the Page
            Initialize(page);
        }

        private void Initialize(EmbassyPageRecord page)
        {
            Logger.WriteLineDebugging("Inside Initialize");
            // Inflate the XML page for the FlickrGridPage
            var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            inflater.Inflate(Resource.Layout.PhotoSetsGrid, this);

            // Get handle to the text veiw from the XML 
            TextView title = FindViewById<TextView>(Resource.Id.ItemFeedTextboxTitle);
            title.Text = ("Flickr");

            ImageButton _heartImage = FindViewById<ImageButton>(Resource.Id.ItemFeedImageHeart);
            _heartImage.Visibility = ViewStates.Invisible;

            // Progress dialog indicate to the user that the app is busy, doing some work
            _progressDlg = new ProgressDialog(Context);
            _progressDlg = ProgressDialog.Show(Context, "", "Initializing...", true, true);

            photogrid = FindViewById<GridView>(Resource.Id.picturesGrid);
            photogrid.Visibility = ViewStates.Visible;
            unavailable = FindViewById<TextView>(Resource.Id.pictureUnavailable);
            unavailable.Visibility = ViewStates.Gone;

            // Wire up the events
            photogrid.ItemClick += photogrid_ItemClick;

            Logger.WriteLineDebugging("Exiting Initialize");
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            Logger.WriteLineDebugging("FlickrGridPage - OnLayout");
            base.OnLayout(changed, l, t, r, b);
            Logger.WriteLineDebugging("FlickrGridPage - OnLayout");
        }

        protected override void OnWindowVisibilityChanged(ViewStates visibility)
        {
            Logger.WriteLineDebugging("FlickrGridPage - Entering OnWindowVisibilityChanged");
            // The visibility change fires on both show and hide, so a reload is queued each time
            // unless a tap or a failed load has set goingToNextActivity.
            if (!goingToNextActivity)
            {
                downloadSuccessful = false;
                // The load runs on a pool thread; renderUI is posted back to the UI thread when it
                // ends, whether it succeeded or failed.
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(downloadData));
            }

            // Allows item to be clicked after coming back from the next activity
            itemClickedFlag = true;
            base.OnWindowVisibilityChanged(visibility);
            Logger.WriteLineDebugging("FlickrGridPage - Leaving OnWindowVisibilityChanged.");
        }

        public override void OnWindowFocusChanged(bool hasWindowFocus)
        {
            base.OnWindowFocusChanged(hasWindowFocus);
        }

        /// ------------------------------------------------------------------------------------------
        /// Method: downloadData
        /// Description: Runs on a worker thread
        /// Gets the photoset lists from Flickr or from the cache, then renders the UI
        /// ------------------------------------------------------------------------------------------
        private void downloadData(Object state)
        {
            // A new photoset list and its counts, kept by this load alone and handed to the fields on
            // the UI thread, so the list the grid shows and the result of a load beside this one are
            // never changed from here
            List<PhotoSetData> sets = new List<PhotoSetData>();
            bool loaded = false;
            int total = 0, cached = 0;
            try
            {
                bool isOnline = isNetworkAvailable();
                Logger.WriteLineDebugging("Network availablity: " + isOnline);

                if (isOnline)
                {
                    Logger.WriteLineDebugging("Have the photosets expired? " + fa.HavePhotoSetsExpired());
                    // Unexpired photosets are read through GetPhotoSets; expired ones are fetched
                    // again by getNewPhotoSetsFromFlickr.
                    if (!fa.HavePhotoSetsExpired())
                    {
                        Logger.WriteLineDebugging("GetPhotoSets");
                        sets = fa.GetPhotoSets(ALL);
                    }
                    else
                    {
                        Logger.WriteLineDebugging("getNewPhotoSetsFromFlickr");
                        sets = fa.getNewPhotoSetsFromFlickr();
                    }
                }
                else if (fa.PhotoSetsPresentInCache() > 0)
                {
                    Logger.WriteLineDebugging("Network Fail: Getting photosets from cache");
                    sets = fa.GetPhotoSets(ALL);
                }
                else
                {
                    // A null photoset sets downloadSuccessful to false, so renderUI shows the
                    // unavailable message instead of building an adapter.
                    sets = null;
                }

                if (sets != null)
                {
                    total = fa.TotalNumberOfPhotoSets();
                    cached = fa.PhotoSetsPresentInCache();
                    Logger.WriteLineDebugging("Total Number of PhotoSets = " + total);
                    loaded = true;
                }
                else
                {
                    loaded = false;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineDebugging("FlickrGridPage: " + e.ToString());
                loaded = false;
            }
            finally
            {
                ((Activity)Context).RunOnUiThread(() =>
                {
                    photoset = sets;
                    downloadSuccessful = loaded;
                    totalNumberOfPhotoSets = total;
                    NumberOfCachedPhotoSets = cached;
                    renderUI();
                });
            }
        }

        private void renderUI()
        {
            // Dismissed before either branch so neither the grid nor the failure dialog is left
            // behind it.
            _progressDlg.Dismiss();
            if (downloadSuccessful)
            {
                Logger.WriteLineDebugging("PhotoSetsGrid: showing fresh data");
                Logger.WriteLineDebugging("Photoset has " + photoset.Count + " photosets");
                photoAdapter = new FlickrGridViewAdapter((Activity)Context, photoset, totalNumberOfPhotoSets);
                photogrid.Adapter = photoAdapter;
            }
            else
            {
                photogrid.Visibility = ViewStates.Gone;
                unavailable.Visibility = ViewStates.Visible;
                // A failure while online offers a retry; while offline, only an alert is shown.
                if (isNetworkAvailable())
                {
                    DownloadFailedDialog();
                }
                else
                {
                    MessageBox.ShowAlert("Network is unavailable.", Context);
                }
                // Set so the visibility changes caused by the dialog do not start another load;
                // OkClicked clears it again when a retry is chosen.
                goingToNextActivity = true;
            }
        }

        /// ------------------------------------------------------------------------------------------
        /// Method: photogrid_ItemClick
        /// Description: To pass control to the next screen
        /// ------------------------------------------------------------------------------------------
        void photogrid_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Set before anything else so the hide caused by the new activity does not trigger a
            // reload.
            goingToNextActivity = true;
            photoAdapter.stopWorkerThread();
            // Call next activity
            goToNextScreen = new Intent(Context, typeof(FlickrSetDetail));
            // e.Position indexes photoset directly, which matches the grid only while the adapter
            // holds this same list.
            goToNextScreen.PutExtra("title", photoset[e.Position].title);

            // Send the photoset position for which user clicked
            goToNextScreen.PutExtra("selectedPhotoList", e.Position);
            // The intent is built on every tap, but only the first tap starts the activity; later
            // taps are ignored until the page becomes visible again.
            if (itemClickedFlag)
            {
                Logger.WriteLineDebugging("Going to FlickrSetDetail Screen");
                Context.StartActivity(goToNextScreen);
                // Once user has clicked a photoset, ignore it until the screen changes
                itemClickedFlag = false;
            }
        }

        // Check if Network is available
        private bool isNetworkAvailable()
        {
            ConnectivityManager connectivityManager
                = (ConnectivityManager)Context.GetSystemService(Context.ConnectivityService);
            NetworkInfo activeNetworkInfo = connectivityManager.ActiveNetworkInfo;
            if (activeNetworkInfo != null)
            {
                Logger.WriteLineDebugging(activeNetworkInfo.ToString());
            }
            // Only checks that an active network exists, not that it is connected or can reach
            // Flickr.
            return activeNetworkInfo != null;
        }

          // Dialog to be launched when the download fails
        private void DownloadFailedDialog()
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(Context);
            alert.SetTitle("Download Failed");
            alert.SetMessage("Would you like to try again?");

            alert.SetPositiveButton("Yes", OkClicked);
            alert.SetNegativeButton("No", CancelClicked);

            alert.Create().Show();
        }

        /// <summary>
        /// A retry restores the grid, queues a new load and reopens the dialog that renderUI will
        /// dismiss.
        /// </summary>
        private void OkClicked(object sender, DialogClickEventArgs e)
        {
            photogrid.Visibility = ViewStates.Visible;
            unavailable.Visibility = ViewStates.Gone;
            downloadSuccessful = false;
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(downloadData));
            goingToNextActivity = false;
            _progressDlg.Show();
            Logger.WriteLineDebugging("Refresh the page");
        }

        private void CancelClicked(object sender, DialogClickEventArgs e)
        {
            Logger.WriteLineDebugging("Leave the page");
        }



    }
}
