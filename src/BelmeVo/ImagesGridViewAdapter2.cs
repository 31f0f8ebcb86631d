/*
 * Supplies square thumbnail cells for a grid of RSS items, one ImageView per item. GetView reuses
 * a recycled ImageView when one is given and reads the item's default media thumbnail url. It then
 * loads the picture off the UI thread through DownloadedFilesCache. The url is kept in the view's
 * Tag, so a late download lands only in a cell that still shows the same item. Items can be
 * replaced or appended, but the adapter never calls NotifyDataSetChanged itself.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    public class ImagesGridViewAdapter2 : BaseAdapter
    {
        private List<RssItemRecord> _items;
        private Android.App.Activity _callingActivity;

        /// <summary>
        /// A replaced list takes effect on the next Count or GetView call. Refreshing the grid is
        /// left to the caller.
        /// </summary>
        public List<RssItemRecord> Items
        {
            get { return _items; }
            set { _items = value; }
        }
        public ImagesGridViewAdapter2(List<RssItemRecord> itemsIn, Android.App.Activity activityIn)
        {
            _items = itemsIn;
            _callingActivity = activityIn;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return 0;
        }

        public override int Count
        {
            get
            {
                // A null list counts as empty, so the grid shows no cells.
                if (_items != null)
                {
                    return _items.Count;
                }
                return 0;
            }
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            ImageView imageView = null;
            try
            {
                if (convertView == null)
                {
                    // if it's not recycled, initialize some attributes
                    imageView = new ImageView(_callingActivity);
                    // New cells are fixed at 85 by 85 pixels with 8 pixels of padding on each
                    // side. The center crop fills the square and cuts off any overflow.
                    imageView.LayoutParameters = new GridView.LayoutParams(85, 85);
                    imageView.SetScaleType(ImageView.ScaleType.CenterCrop);
                    imageView.SetPadding(8, 8, 8, 8);
                }
                else
                {
                    // The cast relies on every view this adapter hands out being an ImageView.
                    imageView = (ImageView)convertView;
                }

                RssItemRecord item = _items[position];
                if (item != null)
                {
                    string sourceUrl = string.Empty;
                    if (item.MediaRecord != null && item.MediaRecord.GetDefaultThumbnail() != null)
                    {
                        sourceUrl = item.MediaRecord.GetDefaultThumbnail().Url;
                    }

                    // The tag is set even when the url is empty. A pending download for the cell's
                    // previous url then no longer matches and is dropped.
                    imageView.Tag = sourceUrl;
                    if (!string.IsNullOrEmpty(sourceUrl))
                    {
                        // Fetched on a pool thread; the bitmap is set on the UI thread only if the
                        // cell has not been recycled for another url meanwhile.
                        ThreadPool.QueueUserWorkItem(state =>
                        {
                            string localImagePath = DownloadedFilesCache.GetOrDownloadFile2(sourceUrl);
                            Bitmap bitmap = BitmapFactory.DecodeFile(localImagePath);
                            _callingActivity.RunOnUiThread(() =>
                            {
                                if ((string)imageView.Tag == sourceUrl)
                                    imageView.SetImageBitmap(bitmap);
                            });
                        });
                    }
                    else
                    {
                        // A recycled cell must not keep the previous item's image.
                        imageView.SetImageBitmap(null);
                    }
                }
                return imageView;
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
                // On failure the cell built so far is returned, else the recycled view.
                return imageView ?? convertView;
            }
        }

        /// <summary>
        /// Appends to the backing list and does nothing when there is no list. The grid shows the
        /// new item only after a refresh.
        /// </summary>
        public void Add(RssItemRecord item)
        {
            if (_items != null)
            {
                _items.Add(item);
            }
        }
    }
}
