using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	/// <summary>
	/// Adapter that shows the thumbnails of RSS items in a GridView
	/// </summary>
	public class ImagesGridViewAdapter3 : ArrayAdapter<RssItemRecord>
	{
		/// <summary>
		/// Kept for creating new ImageViews when no recycled cell is passed in.
		/// </summary>
		private Context _context;

		/// <summary>
		/// When OnGetViewForRow is set it replaces the default thumbnail view for every cell.
		/// </summary>
		public delegate View GetViewForRowDelegate (int position, View convertView, ViewGroup parent);
		public GetViewForRowDelegate OnGetViewForRow;

		/// <summary>
		/// Constructor
		/// </summary>
		public ImagesGridViewAdapter3 (Context context, int textValueResourceId, List<RssItemRecord> itemsIn) : base (context, textValueResourceId)
		{
			_context = context;

			// for Android.. get items into the list..
			if (itemsIn != null)
			{
				// Copies the incoming list before adding, so later changes to itemsIn do not
				// change this adapter; a null list leaves the adapter empty.
				foreach (var item in itemsIn.ToArray ())
				{
					this.Add (item);
				}
			}
		}

		/// <summary>
		/// Returns the view for one grid cell: the row delegate's view if one is set, otherwise
		/// a recycled or new ImageView that shows the item's default thumbnail.
		/// </summary>
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			if (this.OnGetViewForRow != null)
			{
				return this.OnGetViewForRow (position, convertView, parent);
			}			

			ImageView imageView = null;
			try
			{
				if (convertView == null)
				{  // if it's not recycled, initialize some attributes
					imageView = new ImageView (_context);
					imageView.SetScaleType (ImageView.ScaleType.CenterCrop); 
				}
				else
				{
					// Recycled cells are assumed to be ImageViews created by this adapter; another
					// view type lands in the catch and is returned unchanged.
					imageView = (ImageView)convertView;
				}

				RssItemRecord r = GetItem (position);
				if (r != null)
				{
					// IMAGE
					string imageUrl = string.Empty;
					if (r.MediaRecord != null && r.MediaRecord.GetDefaultThumbnail () != null)
					{
						imageUrl = r.MediaRecord.GetDefaultThumbnail ().Url;
					}
					imageView.Tag = imageUrl;
					// An item with no thumbnail gets the bitmap the recycled view last showed
					// cleared.
					if (!string.IsNullOrEmpty (imageUrl))
					{
						// Fetches or downloads the thumbnail on a pool thread; the bitmap is set on
						// the UI thread only if the cell has not been recycled for another url.
						ThreadPool.QueueUserWorkItem (state =>
						{
							string fullFilePath = DownloadedFilesCache.GetOrDownloadFile2 (imageUrl);
							Bitmap bitmap = BitmapFactory.DecodeFile (fullFilePath);

							((Activity)_context).RunOnUiThread (() =>
							{
								if ((string)imageView.Tag == imageUrl)
									imageView.SetImageBitmap (bitmap);
							});
						});
					}
					else
					{
						imageView.SetImageBitmap (null);
					}
				}

				return imageView;
			}
			catch (Exception ex)
			{
				Logger.LogException (ex);

				// On failure the cell built so far, else the recycled view, is handed back so the
				// grid still gets something.
				return imageView ?? convertView;
			}
		}
	}
}
