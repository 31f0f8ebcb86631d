/*
 * Shows one photo of a photo set as a vertical card: the image, its title, and a scrollable
 * description, all picked by a position index. newInstance stores the set and its arguments.
 * OnCreate restores the position and, if needed, the set, then OnCreateView builds the views.
 * Images come from a memory cache shared through SettingsAccessor and keyed by URL. On a miss, a
 * BitMapWorkerTask downloads and decodes the image into that cache, while an AsyncDrawable
 * placeholder ties the image view to its task so cancelPotentialWork can find or cancel it.
 * Tapping the image opens the full-screen viewer with the photo's URL.
 */
using System;
using System.Linq;
 
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using BelmeVo;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Preferences;

namespace BelmeVo
{	
	public class photoDetailFragment : Android.Support.V4.App.Fragment
	{		
		/// <summary>
		/// Index into the item's parallel photoTitles, photoUrls and photoDescriptions collections.
		/// </summary>
		int _position;
		/// <summary>
		/// The container passed to OnCreateView, kept so the click handler has a Context.
		/// </summary>
		ViewGroup vg;
		/// <summary>
		/// Each fragment keeps the item its newInstance call was given; one the system makes again
		/// after the process was killed reads its set back from the cache in OnCreate.
		/// </summary>
		PhotoSetData _item;
		
		/// <summary>
		/// Placeholder shown while an image loads or when its URL is null. It is shared through the
		/// cache under the key defaultBitmap and decoded again only when the cache no longer holds
		/// it.
		/// </summary>
		Bitmap defaultBitmap;
		
		/// <summary>
		/// The position and the set's Id go into Arguments; the item is kept in the field, not the
		/// bundle.
		/// </summary>
		public static photoDetailFragment newInstance(int position, PhotoSetData item)
		{
			photoDetailFragment f = new photoDetailFragment();
			f._item = item;
 
			// Supply num input as an argument.
			Bundle args = new Bundle();
			args.PutInt("position", position);
			args.PutString("photosetID", item.Id);
			f.Arguments = args;
 
			return f;
		}
 
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
				
            defaultBitmap = (Bitmap)Brirorex.Mobile.Framework.SettingsAccessor.flickrPhotoDetailCache.Get("defaultBitmap");
            if (defaultBitmap == null)
            {
                defaultBitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.Placeholder);
                Brirorex.Mobile.Framework.SettingsAccessor.flickrPhotoDetailCache.Put("defaultBitmap", defaultBitmap);
            }
				
			// Without a position argument the fragment falls back to index 1, the second entry.
			if (Arguments.ContainsKey("position")) 
			{
				_position = Arguments.GetInt("position");        
			}
			else 
			{
				_position = 1;				
			}			
			if (_item == null)
			{
				var photoDetailInfo = new FlickrPhotoDetailInfoAccessor(Brirorex.Mobile.Framework.AppConstants.FlickrAPIKey, Brirorex.Mobile.Framework.AppConstants.JalnenorFlickrID);
				_item = photoDetailInfo.GetRecordsFromCache(Arguments.GetString("photosetID"), 0);
			}
		}
		
		public override Android.Views.View OnCreateView(Android.Views.LayoutInflater p0, Android.Views.ViewGroup p1, Android.OS.Bundle p2)
		{
			// The item is indexed with _position directly, so a position past the end of the
			// collections throws here.
			Brirorex.Mobile.Framework.Logger.WriteLineDebugging("Calling onCreateView for: " + _item.photoTitles[_position]);
			LinearLayout ll = new LinearLayout(p1.Context);			
			ll.Orientation = Orientation.Vertical;											
			ll.SetBackgroundResource(Resource.Drawable.photothumb_bg);

		    ImageView imv = new ImageView(ll.Context);				
		    // The image is as wide as its parent and 300 pixels high, since LayoutParams sizes are
		    // in pixels.
		    imv.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, 300);			
		    imv.SetPadding(10, 10, 10, 5);					
            Brirorex.Mobile.Framework.Logger.WriteLineDebugging("Getting Image");

            // imv was created just above and has no drawable yet, so this check finds no task and
            // passes. The branches inside then choose the placeholder, the cached bitmap, or a
            // background load.
            if (cancelPotentialWork((string)_item.photoUrls[_position], imv))
            {
                if(_item.photoUrls[_position] == null)
                {
                    imv.SetImageBitmap(defaultBitmap);
                }
                else
                {                
                    Bitmap bitmap = (Bitmap)Brirorex.Mobile.Framework.SettingsAccessor.flickrPhotoDetailCache.Get((string)_item.photoUrls[_position]);
                    if (bitmap == null)
                    {
                        // On a cache miss the view shows the placeholder through an AsyncDrawable
                        // that remembers this task. A later cancelPotentialWork on the same view
                        // can then find the task, and the task fills the view when it finishes.
                        var task = new BitMapWorkerTask(imv, (string)_item.photoUrls[_position]);
                        var asyncDrawable = new AsyncDrawable(p1.Context.Resources, defaultBitmap, task);
                        
                        imv.SetImageDrawable(asyncDrawable);
                        // The argument 0 is not read by DoInBackground.
                        task.Execute(0);
                    }
                    else
                    {
                        imv.SetImageBitmap(bitmap);
                    }
                }
            }

		    ll.AddView(imv);		    
			Brirorex.Mobile.Framework.Logger.WriteLineDebugging("Got image");
			
			// Click image to view fullscreen...
			vg = p1;
			imv.Click += new EventHandler(imv_Click);
								
			// Title...
			Brirorex.Mobile.Framework.Logger.WriteLineDebugging("Adding title");
			TextView tv1 = new TextView(ll.Context);
			tv1.Text = (string)_item.photoTitles[_position];
			tv1.SetTextColor(Color.Black);
			tv1.SetPadding(10, 10, 10, 10);
			tv1.SetTextSize(Android.Util.ComplexUnitType.Dip, 20);
			ll.AddView(tv1);
			
			// Description...
			Brirorex.Mobile.Framework.Logger.WriteLineDebugging("Adding description");
			// The description sits in a ScrollView, so long text scrolls inside the card.
			ScrollView sv = new ScrollView(ll.Context);
			TextView tv2 = new TextView(ll.Context);
			tv2.Text = (string)_item.photoDescriptions[_position];
			tv2.SetTextColor(Color.Black);
			tv2.SetPadding(10, 10, 10, 10);
			tv2.SetTextSize(Android.Util.ComplexUnitType.Dip, 12);
			sv.AddView(tv2);
			ll.AddView(sv);
			
			Brirorex.Mobile.Framework.Logger.WriteLineDebugging("Inflated the view");
			return ll;
		}
		
		/// <summary>
		/// Loads one image off the UI thread. It gets a local file for the URL, decodes it, and
		/// stores the bitmap in the shared cache under that URL; the UI step reads the cache back
		/// and sets the view.
		/// </summary>
		private class BitMapWorkerTask : AsyncTask
		{
			/// <summary>
			/// The view is held weakly, so a pending task doesn't keep a discarded view alive; it
			/// may be gone by the time the task finishes.
			/// </summary>
			private WeakReference imageViewReference;
			public string mthumbURL;
			string thumbLocalFile;
			bool cancelUpdate = false;

			public BitMapWorkerTask(ImageView imageview, string thumbURL)
			{
				imageViewReference = new WeakReference(imageview);
				mthumbURL = thumbURL;				
			}

			protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] p)
			{                
                string fileLocation = Brirorex.Mobile.Framework.DownloadedFilesCache.GetOrDownloadFile2(mthumbURL);
                if(fileLocation != null)
                {
                    BitmapFactory.Options options = new BitmapFactory.Options();
                    
                    // Decoding at sample size 2 halves width and height, giving a quarter of the
                    // pixels: a 1024 by 768 file becomes 512 by 384.
                    options.InSampleSize = 2;
                    
                    Bitmap bitmap = BitmapFactory.DecodeFile(fileLocation, options);
                    if(bitmap != null)
                    {                        
                        Brirorex.Mobile.Framework.SettingsAccessor.flickrPhotoDetailCache.Put(mthumbURL, bitmap);
                    }
                }
                    
				// The URL is returned even when the download or decode failed. OnPostExecute then
				// finds nothing in the cache, and the placeholder stays.
				return mthumbURL;
			}

			/// <summary>
			/// Cancelling only stops the UI update; the download and caching in DoInBackground
			/// still run.
			/// </summary>
			public void cancel()
			{
				cancelUpdate = true;
			}

			protected override void OnPostExecute(Java.Lang.Object result)
			{
			    if (!cancelUpdate)
			    {
				    try
				    {                        
					    string path = (string)result;
					
					    Bitmap bitmap = (Bitmap)Brirorex.Mobile.Framework.SettingsAccessor.flickrPhotoDetailCache.Get(path);

					    ImageView imageView = (ImageView)imageViewReference.Target;					
					    if(bitmap!=null && imageViewReference != null && imageView != null)
					    {
						    imageView.SetImageBitmap(bitmap);
					    }
				    }
				    catch(Exception exc)
				    {
					    // Errors while setting the image are only written to the debug log.
					    Brirorex.Mobile.Framework.Logger.WriteLineDebugging(exc.Message);
				    }
			    }
			}
		}
		

		/// <summary>
		/// A placeholder drawable that also points weakly at the task loading the real image, which
		/// is how getBitmapWorkerTask finds a view's pending task.
		/// </summary>
		private class AsyncDrawable : BitmapDrawable
		{
			WeakReference bitmapWorkerTaskReference;
			public AsyncDrawable(Android.Content.Res.Resources res,Bitmap bitmap, BitMapWorkerTask bitmapWorkerTask)
				: base(res,bitmap)
			{
				bitmapWorkerTaskReference = new WeakReference(bitmapWorkerTask);
			}

			public BitMapWorkerTask getBitmapWorkerTask()
			{
				
				// Returns null once the task has been collected.
				return (BitMapWorkerTask)bitmapWorkerTaskReference.Target;
			}

		}
		
		/// <summary>
		/// Returns false when the view's current task already loads the same data, so no second
		/// task starts. Otherwise any older task is cancelled and true is returned, as it also is
		/// for a view with no task.
		/// </summary>
		public static bool cancelPotentialWork(string data, ImageView imageView)
		{
    		BitMapWorkerTask bitmapWorkerTask = getBitmapWorkerTask(imageView);
 
    		if (bitmapWorkerTask != null)
    		{
        		string bitmapData = bitmapWorkerTask.mthumbURL;
        		if (bitmapData.Equals(data))
        		{
        		    // The same work is already in progress
        		    return false;
        		}
        		else 
        		{
            			// Cancel previous task
            				bitmapWorkerTask.cancel();
        		}
    		}
    		// No task associated with the ImageView, or an existing task was cancelled
    		return true;
		}
		
		private static BitMapWorkerTask getBitmapWorkerTask(ImageView imageView)
		{
		    if (imageView != null)
		    {
		        Drawable drawable = imageView.Drawable;
		        if (drawable != null)
		        {
					string name = drawable.GetType().ToString();
					// An AsyncDrawable is recognised by its type name containing Async; any other
					// drawable, or none, yields null.
					if(name.Contains("Async"))
					{
		            AsyncDrawable asyncDrawable = (AsyncDrawable)drawable;
		            return asyncDrawable.getBitmapWorkerTask();
					}
		        }
		    }
		    return null;
		}


		
		private void imv_Click(object sender, EventArgs e)
		{			
			// Opens the full-screen viewer with this photo's URL, using vg for the Context.
			Intent i = new Intent(vg.Context, typeof(FlickrPhotoFullTouch));
					i.PutExtra("PhotoUrl", (string)_item.photoUrls[_position]);
			    this.StartActivity(i);
		}
		
		public override void OnDestroyView()
		{
			base.OnDestroyView();
		}
		
		public override void OnDetach()
		{
			base.OnDetach();
		}
        
        private void downloadImage()
        {
            
        }
	}
}
