using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Brirorex.Mobile.Framework;
using Java.Lang;

namespace BelmeVo
{
	public class ImagesGridViewAdapter : ArrayAdapter<RssItemRecord>
	{
		public delegate View GetViewForRowDelegate(int position, View convertView, ViewGroup parent);
		private List<RssItemRecord> _items;
		private Context _context;
		public GetViewForRowDelegate OnGetViewForRow;

		public List<RssItemRecord> Items
		{
			get { return _items; }
			set { _items = value; }
		}
		/// <summary>
		/// The base adapter gets only the resource id; Count and GetView read rows from _items.
		/// </summary>
		public ImagesGridViewAdapter(Context context, int textValueResourceId,
			List<RssItemRecord> itemsIn) : base(context, textValueResourceId)
		{
			_items = itemsIn;
			_context = context;
		}

		public override int Count
		{
			get
			{
				if (_items != null)
				{
					return _items.Count;
				}
				return 0;
			}
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// When set, this delegate builds every cell and the thumbnail code below is skipped.
			if (OnGetViewForRow != null)
			{
				return OnGetViewForRow(position, convertView, parent);
			}

			ImageView imageView = null;
			try
			{
				if (convertView == null)
				{  // if it's not recycled, initialize some attributes
					imageView = new ImageView(_context);
					// GridView.LayoutParams takes pixels, so cells are 85 by 85 pixels whatever
					// the screen density.
					imageView.LayoutParameters = new GridView.LayoutParams(85, 85);
					imageView.SetScaleType(ImageView.ScaleType.CenterCrop);
				}
				else
				{
					imageView = (ImageView)convertView;
				}

				RssItemRecord item = _items[position];
				if (item != null)
				{
					string thumbnailUrl = string.Empty;
					if (item.MediaRecord != null && item.MediaRecord.GetDefaultThumbnail() != null)
					{
						thumbnailUrl = item.MediaRecord.GetDefaultThumbnail().Url;
					}

					imageView.Tag = thumbnailUrl;
					// Items without a media record or default thumbnail get the image cleared, as the
					// cell may be recycled from another item.
					if (!string.IsNullOrEmpty(thumbnailUrl))
					{
						// Fetched on a pool thread; the bitmap is set on the UI thread only if the
						// cell has not been recycled for another url meanwhile.
						ThreadPool.QueueUserWorkItem(state =>
						{
							string filePath = DownloadedFilesCache.GetOrDownloadFile2(thumbnailUrl);
							Bitmap bmp = BitmapFactory.DecodeFile(filePath);
							((Activity)_context).RunOnUiThread(() =>
							{
								if ((string)imageView.Tag == thumbnailUrl)
									imageView.SetImageBitmap(bmp);
							});
						});
					}
					else
					{
						imageView.SetImageBitmap(null);
					}
						
				}
				return imageView;

			}
			catch (System.Exception e)
			{
				Logger.LogException(e);
				// On any exception the cell built so far is returned, else the recycled view.
				return imageView ?? convertView;
			}
		}
	}
}
