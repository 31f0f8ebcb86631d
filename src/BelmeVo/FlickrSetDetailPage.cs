namespace BelmeVo
{
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.OS;
    using Android.Views;
    using Android.Widget;

    using Java.Lang;
    using Java.Util;

    using Brirorex.Mobile.Framework;

    using System;

    using String = System.String;

    /// <summary>
    /// Shows an album's cover image, title and description. Its button opens the album's photos.
    /// </summary>
    public class FlickrSetDetailPage : FrameLayout
	{
        private PhotoSetData record;
        Bitmap defaultBitmap;

		public FlickrSetDetailPage(Context context, PhotoSetData item) : 
			base(context)
		{
			this.record = item;
            // The placeholder is decoded once and shared through flickrCache under the key
            // "defaultBitmap".
            defaultBitmap = (Bitmap)SettingsAccessor.flickrCache.Get("defaultBitmap");
            if (defaultBitmap == null)
            {
                defaultBitmap = BitmapFactory.DecodeResource(this.Context.Resources, Resource.Drawable.empty_photo_thumb_11265);
                SettingsAccessor.flickrCache.Put("defaultBitmap", defaultBitmap);
            }

			Initialize();
		}
		
		private void Initialize()
		{
			var layoutInflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
			layoutInflater.Inflate(Resource.Layout.FlickrSetDetail, this);
			
            Logger.WriteLineDebugging(record.primaryLargeUrl);

            var titleTextView = FindViewById<TextView>(Resource.Id.flickrSetDetailTitle);
            ImageView image1 = FindViewById<ImageView>(Resource.Id.imageSetLargeImageView);
            if (titleTextView != null)
            {
                titleTextView.Text = record.title;
            }

            // Returns false when this view already has a task for the same URL, so no second
            // download starts.
            if (cancelPotentialWork(record.primaryLargeUrl, image1))
            {
                // A missing cover URL shows the placeholder.
                if (record.primaryLargeUrl == null)
                {
                    image1.SetImageBitmap(defaultBitmap);
                }
                else
                {
                    Bitmap bm = (Bitmap)SettingsAccessor.flickrCache.Get(record.primaryLargeUrl);
                    if (bm == null)
                    {
                        BitMapWorkerTask mtask = new BitMapWorkerTask(image1, record.primaryLargeUrl);
                        // The drawable shows the placeholder and ties the view to its task, so
                        // getBitmapWorkerTask can find that task later.
                        AsyncDrawable adrawable = new AsyncDrawable(this.Context.Resources, defaultBitmap, mtask);
                        image1.SetImageDrawable(adrawable);
                        mtask.Execute(new Java.Lang.Object[] { 0 });
                    }
                    else
                    {
                        // we still have to set the imageview because the async3ImageLoader might not, even though it is cached.
                        image1.SetImageBitmap(bm);
                    }
                }
            }

            var imageAltText = FindViewById<TextView>(Resource.Id.flickrSetDetailAltText); // TextView
            imageAltText.Text = record.description;

            Button button = FindViewById<Button>(Resource.Id.ShowPhotoButton); // Button
            button.Click += button_Click;
        }

        /// <summary>
        /// For a given imageView, if a task is not already running, start one with
        /// the data.  If a task is already runnung with the information, this is ok.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="imageView"></param>
        /// <returns></returns>
        public static bool cancelPotentialWork(String data, ImageView imageView)
        {
            BitMapWorkerTask bitmapWorkerTask = getBitmapWorkerTask(imageView);

            if (bitmapWorkerTask != null)
            {
                String bitmapData = bitmapWorkerTask.mthumbURL;
                if (bitmapData.Equals(data))
                {
                    // bitmapWorkerTask has same same task.  This is good!!
                    return false;
                }
                else
                {
                    // Cancel previous task
                    bitmapWorkerTask.cancel();
                }
            }
            return true;
        }

        class BitMapWorkerTask : AsyncTask
        {
            /// <summary>
            /// Held weakly so a pending task does not keep the view alive.
            /// </summary>
            WeakReference imageViewReference;
            bool cancelUpdate;
            public string mthumbURL;
            string thumbLocalFile;



            public BitMapWorkerTask(ImageView imageview, String thumbURL)
            {
                imageViewReference = new WeakReference(imageview);

                this.mthumbURL = thumbURL;


            }

            // Actual download method, run in the task thread
            protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] p)
            {
                // The URL is returned and OnPostExecute looks the bitmap up by it. If the download
                // or decode fails, nothing is cached and the view keeps the placeholder.
                string thumbFilePath = DownloadedFilesCache.GetOrDownloadFile2(mthumbURL);
                if (thumbFilePath != null)
                {
                    //update the cache with a valued URL.
                    Bitmap bitmap = BitmapFactory.DecodeFile(thumbFilePath);
                    if (bitmap != null)
                    {
                        SettingsAccessor.flickrCache.Put(mthumbURL, bitmap);
                        
                    }
                }
                return mthumbURL; // This is the line that needs to be caught in the event handler to provide action image manipulation later.
            }

            // Cancel the current thread to rebind the view with the task.
            // 
            public void cancel()
            {
                cancelUpdate = true;
            }

            // Update the UI thread when the task is complete
            protected override void OnPostExecute(Java.Lang.Object result)
            {
                if (!cancelUpdate)
                {
                    try
                    {
                        var imageResult = (String)result;
                        Bitmap bitmap = (Bitmap)SettingsAccessor.flickrCache.Get(imageResult);
                        ImageView imageView = (ImageView)imageViewReference.Target;

                        if (bitmap != null && imageViewReference != null && imageView != null)
                        {
                            imageView.SetImageBitmap(bitmap);
                        }
                    }
                    catch (System.Exception e)
                    {
                        Logger.WriteLineDebugging(e.Message);
                    }
                }
            }
        }

        //Added to the ImageView, ties the task tot he final image
        class AsyncDrawable : BitmapDrawable
        {
            WeakReference bitmapWorkerTaskReference;

            public AsyncDrawable(Android.Content.Res.Resources res, Bitmap bitmap, BitMapWorkerTask bitmapWorkerTask)
                : base(res, bitmap)
            {
                bitmapWorkerTaskReference = new WeakReference(bitmapWorkerTask);
            }

            public BitMapWorkerTask getBitmapWorkerTask()
            {
                return (BitMapWorkerTask)bitmapWorkerTaskReference.Target;
            }

        }

 
        ///<summary>
        /// Returns a task that is currently processing if there is one.
        /// May no longer be loading the image.
        /// </summary>
        /// <param name="imageView"></param>
        /// <returns></returns>
        private static BitMapWorkerTask getBitmapWorkerTask(ImageView imageView)
        {
            if (imageView != null)
            {
                Drawable drawable = imageView.Drawable;

                if (drawable != null)
                {
                    string nm = drawable.GetType().ToString();
                    // The type name is checked to recognise an AsyncDrawable before casting.
                    if (nm.Contains("Async"))
                    {
                        AsyncDrawable asyncDrawable = (AsyncDrawable)drawable;
                        return asyncDrawable.getBitmapWorkerTask();
                    }
                }
            }
            return null;
        }

		//<summary>
		// loads photoset into main view
		//</summary>
        private void button_Click(object sender, System.EventArgs e)
        {
            // The photo-set page receives the title and the record Id as extras.
            Intent singlePhotoListIntent = new Intent(this.Context, typeof(FlickrPhotoSetPage));
            singlePhotoListIntent.PutExtra("title", record.title);
            singlePhotoListIntent.PutExtra("selectedPhotoList", record.Id);
            this.Context.StartActivity(singlePhotoListIntent);
        }

	}


}
