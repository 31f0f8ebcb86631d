/*
 * Backs a photo grid for one photo set, downloading each photo's icon on a background thread
 * started by the constructor and showing placeholders until the files arrive. The worker turns
 * each icon url into a local file path through DownloadedFilesCache and records it in photoDict
 * under the photo's id. GetView reads photoDict to choose between the decoded file and the
 * launcher icon. The keepGoing flag links the worker to stopWorkerThread, which clears it and
 * waits for the thread to end. While fewer photos are loaded than the set's total, the grid shows
 * one extra "Load More" row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace BelmeVo
{
	class FlickrGridViewAdapter2 : BaseAdapter
    {
        private Activity context;

        private static Drawable placeHolder;
        private PhotoSetData items;
        private Thread workerThread;
        /// <summary>
        /// Checked before each download, so clearing it stops the loop at the next item rather than
        /// partway through a download.
        /// </summary>
        private bool keepGoing = true;
        /// <summary>
        /// Total photos in the set, which can exceed the ids loaded so far; Count compares against
        /// it.
        /// </summary>
        private int total;

        /// <summary>
        /// Maps a photo id to its local icon file path. The worker fills it and GetView reads it.
        /// </summary>
        private Dictionary<string, string> photoDict = new Dictionary<string, string>();
        
        public FlickrGridViewAdapter2(Activity c, PhotoSetData data, int totalNumberOfItems)
        {
            context = c;
            items = data;
            total = totalNumberOfItems;
            Brirorex.Mobile.Framework.Logger.WriteLineDebugging("Starting the thread");

            workerThread = new Thread(downloadImagesInOrder);
            photoDict.Clear();
            keepGoing = true;
            workerThread.Start();
        }

        public override int Count
        {
            get
            {
                // Example: 20 ids loaded of a total of 50 gives 21 rows, the last being Load More.
                // With all 50 loaded there are 50 rows.
                if (items.photoIDs.Count < total)
                {
                    return items.photoIDs.Count + 1;
                }
                else
                {
                    return items.photoIDs.Count;
                }

            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return 0;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View grid;

            grid = convertView;
            if (grid == null)
            {
                grid = context.LayoutInflater.Inflate(Resource.Layout.flickr_row_view,null);
            }
            // The row after the last photo is a dummy image that says Load More
            if (position < items.photoIDs.Count)
            {

                TextView text = grid.FindViewById<TextView>(Resource.Id.PhotoViewer_Text);
                text.Text = (string)items.photoTitles[position];

                ImageView image = grid.FindViewById<ImageView>(Resource.Id.flickr_row_image);
                // A photo not yet downloaded shows the launcher icon. The row is redrawn with the
                // file after a later NotifyDataSetChanged.
                if (photoDict.ContainsKey((string)items.photoIDs[position]))
                {
                    Bitmap bitmap = BitmapFactory.DecodeFile(photoDict[(string)items.photoIDs[position]]);
                    image.SetImageBitmap(bitmap);
                }
                else
                {
                    image.SetImageResource(Resource.Drawable.launcherIcon);
                }
            }
            else 
            {

                TextView text = grid.FindViewById<TextView>(Resource.Id.PhotoViewer_Text);
                text.Text = "Load More";
                ImageView image = grid.FindViewById<ImageView>(Resource.Id.flickr_row_image);
                image.SetImageResource(Resource.Drawable.launcherIcon);
            }
            return grid;
        }
        
        /// <summary>
        /// Sets keepGoing again and reruns the whole loop on the caller's thread. Photos already in
        /// photoDict are not added twice, because their path is caught by the duplicate check.
        /// </summary>
        public void finishDownload()
        {
            keepGoing = true;
            downloadImagesInOrder();
        }

        private void downloadImagesInOrder()
        {
            // Walks the icon urls by index and uses the same index into photoIDs, so the two lists
            // must line up and photoIDs must be at least as long.
            for (int i = 0; i < items.photoIconUrls.Count; i++)
            {
                if (keepGoing == false)
                {
                    break;
                }
                string path = "";
                try
                {
                    Brirorex.Mobile.Framework.Logger.WriteLineDebugging("Downloading Image " + (i + 1) + " of " + items.photoIconUrls.Count);
                    path = Brirorex.Mobile.Framework.DownloadedFilesCache.GetOrDownloadFile2((string)items.photoIconUrls[i]);

                    // if we have already grabbed it, skip to the next one
                    if (photoDict.ContainsValue(path))
                    {
                        continue;
                    }

                    photoDict.Add((string)items.photoIDs[i], path);

                    // only notify the data set changed once every 5
                    if (i % 5 == 0)
                    {
                        // Example: with 12 urls, refreshes follow indexes 0, 5 and 10, and the
                        // refresh after the loop shows index 11. Each refresh is posted through
                        // RunOnUiThread because this loop runs off the UI thread.
                        if (this != null)
                        {
                            context.RunOnUiThread(new Action(base.NotifyDataSetChanged));
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failed download is logged and the loop moves on to the next url, so that
                    // photo keeps the placeholder.
                    Brirorex.Mobile.Framework.Logger.LogException(e);
                }
            }

            if (this != null)
            {
                context.RunOnUiThread(new Action(base.NotifyDataSetChanged));
            }
        }
        /// <summary>
        /// Clears keepGoing, then loops on IsAlive, so the caller waits until the current download
        /// and the worker's final refresh post have finished.
        /// </summary>
        public void stopWorkerThread()
        {
            keepGoing = false;
            while( workerThread.IsAlive )
            {
            }
        }
    }
}
