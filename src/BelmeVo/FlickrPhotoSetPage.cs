using System;
using System.Threading;
using Brirorex.Mobile.Framework;
using QuavoDex;
using Android.App;
using Android.Graphics;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Net;

namespace BelmeVo
{
    [Activity(Label = "My Activity")]
    public class FlickrPhotoSetPage : MediaKitMenuActivity
    {
        /// <summary>
        /// These fields are static, so they outlive this activity and are shared by every instance
        /// of the page. OnRestart and OnDestroy depend on photoAdapter still being set from an
        /// earlier render.
        /// </summary>
        static string photosetID;
        static FlickrGridViewAdapter2 photoAdapter;
        static GridView gridview;
        static PhotoSetData record;
        ProgressDialog progress;
        int NumberOfPhotosInCache;
        int TotalPhotosInSet;
         FlickrPhotoSetDetailAccessor PhotoSetDetail;


        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // This must come before SetContentView, or Android throws.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SettingsAccessor.CurrentActivity = this;

            SetContentView(Resource.Layout.PhotoGrid);
            string title = Intent.GetStringExtra("title");

            TextView titleTextView = FindViewById<TextView>(Resource.Id.title);
            titleTextView.Text = title;

            gridview = FindViewById<GridView>(Resource.Id.gridview1);

            // The dialog is kept in a field so "load more" can show it again. It is indeterminate
            // and the user can cancel it.
            this.progress = ProgressDialog.Show(this, "Loading...", "Loading Photos", true, true);

            String selectedPhotoList = Intent.GetStringExtra("selectedPhotoList");
            // The set ID travels as the work item's state. If it is not a string, photosetID keeps
            // its earlier value.
            ThreadPool.QueueUserWorkItem(this.downloadData, selectedPhotoList);
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            // This finishes a download that was stopped when the user left the page. It does
            // nothing if the grid was never rendered.
            ThreadPool.QueueUserWorkItem(this.downloadDataOnResume);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (photoAdapter != null)
            {
                photoAdapter.stopWorkerThread();
            }
        }

        /// <summary>
        /// Finish the download.  This method is especially useful if the user navigates away from this screen, and then back to it before a full download is complete.
        /// </summary>
        /// <param name="state">An unused parameter required in order to run as a background thread.</param>
        void downloadDataOnResume(object state)
        {
            if (photoAdapter != null)
            {
                photoAdapter.finishDownload();
            }
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
        }

        /// <summary>
        /// gets the data to use for the grid.
        /// </summary>
        /// <param name="state"></param>
        void downloadData(object state)
        {
            // set photoset
            if (state is String)
            {
                photosetID = (String)state;
            }

            try
            {
                string apiKey = AppConstants.FlickrAPIKey;
                string userId = AppConstants.JalnenorFlickrID;
                PhotoSetDetail = new FlickrPhotoSetDetailAccessor(apiKey, userId);
                record = PhotoSetDetail.GetPhotoSetDetails(photosetID, AppConstants.NumOfPhotos);

                NumberOfPhotosInCache = PhotoSetDetail.NumberOfPhotosInCache(photosetID);

                Logger.WriteLineDebugging("Total Number of Photos in cache: " + NumberOfPhotosInCache);
            }
            catch (Exception ex)
            {
                Logger.WriteLineDebugging("PhotoSetDetailGrid.downloadData - did not download data: " + ex);
                // The static record may still hold an earlier set; nothing is shown instead of it.
                record = null;
            }
            finally
            {
                // This runs even when loading fails, so the dialog is always dismissed. It runs on
                // the UI thread because views are touched.
                RunOnUiThread(renderUI);
            }
        }

        void renderUI()
        {
            this.renderUI(photosetID);
        }

        void renderUI(String selectedPhotoList)
        {
            Logger.WriteLineDebugging("showing cached data");
            progress.Dismiss();
            // A set that did not download leaves the grid empty.
            if (record == null)
            {
                return;
            }

            // The adapter is given the set's total, so it adds a "load more" cell while fewer are
            // loaded. The click handler treats any position at or past the loaded count as "load more".
            photoAdapter = new FlickrGridViewAdapter2(this, record, record.totalNumberOfPhotos);
            gridview.Adapter = photoAdapter;

            gridview.ItemClick += gridview_ItemClick;
        }

        /// <summary>
        /// Event to handle when a photo is touched.  It opens a.new activity to show the selected photo in detail.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void gridview_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (e.Position < record.photoIDs.Count)
            {
                // The worker thread stops before the detail page opens. OnRestart resumes it when
                // the user returns.
                photoAdapter.stopWorkerThread();
                Intent detailsIntent = new Intent(this, typeof(FlickrPhotoDetailInfo));

                detailsIntent.PutExtra("selectedPhoto", e.Position);
                detailsIntent.PutExtra("selectedPhotoList", photosetID);

                StartActivity(detailsIntent);
            }
                // load more was clicked
            else
            {
                this.progress.Show();
                
                ThreadPool.QueueUserWorkItem(downloadNextPage);

            }
        }

        /// <summary>
        /// Download the next group of images in the set.
        /// </summary>
        /// <param name="state"></param>
        void downloadNextPage(object state)
        {
            // Integer division makes the next page one past the full pages cached. With 20 per
            // page and 45 cached, 45 / 20 = 2, so page 3 loads.
            int tempPageNumberCount = (NumberOfPhotosInCache / (AppConstants.NumOfPhotos)) + 1;
            Logger.WriteLineDebugging("Load More Clicked, Total Number of picturs = " + TotalPhotosInSet + ", Loading Page: " + tempPageNumberCount);

            try
            {
                record = PhotoSetDetail.DownloadNextPage(record,AppConstants.NumOfPhotos, tempPageNumberCount);
                NumberOfPhotosInCache = PhotoSetDetail.NumberOfPhotosInCache(photosetID);
                Logger.WriteLineDebugging("Number of Photos in Cache: " + NumberOfPhotosInCache);
            }
            catch (Exception ex)
            {
                Logger.WriteLineDebugging("PhotoSetDetailGrid.downloadNextPage - did not download the next page: " + ex);
            }
            finally
            {
                // The grid and the dialog can only be changed on the UI thread. This runs even when
                // the download fails, so the dialog is always dismissed.
                RunOnUiThread(downloadComplete);
            }
        }

        /// <summary>
        /// Method to run when download complete is called.  This forces the grid to update and then removes the wait dialog.
        /// </summary>
        void downloadComplete()
        {
            // refresh the adapter to force a reload.
            photoAdapter.NotifyDataSetChanged();
            progress.Dismiss();
        }

    }
}
