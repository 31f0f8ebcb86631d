/*
 * Binds RssItemRecord items to list rows, showing each item's filtered title, formatted
 * publication date and, for image enclosures, a thumbnail loaded off the UI thread. A caller can
 * set OnGetViewForRow to build rows itself, and then the adapter's own layout and binding are
 * skipped. Otherwise rows are inflated from the resource id given to the constructor, and recycled
 * views are reused.
 */
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    public class GenFeedArticlesListAdapter3 : ArrayAdapter<RssItemRecord>
    {
        public delegate View GetViewForRowDelegate(int position, View convertView, ViewGroup parent);
        /// <summary>
        /// When set, GetView returns this delegate's view as it is, and none of the adapter's own
        /// binding or thumbnail code runs.
        /// </summary>
        public GetViewForRowDelegate OnGetViewForRow;

        /// <summary>
        /// Layout inflated for each new row; the same id is also passed to the base adapter.
        /// </summary>
        private int _rowResourceId = -1;

        public GenFeedArticlesListAdapter3(Context context, int textValueResourceId, List<RssItemRecord> itemsIn): 
            base(context, textValueResourceId)
        {
            _rowResourceId = textValueResourceId;
            if (itemsIn != null)
            {
                // Items are copied through ToArray and added one by one, so later changes to the
                // caller's list do not reach the adapter; a null list gives an empty adapter.
                foreach (RssItemRecord item in itemsIn.ToArray())
                {
                    this.Add(item);
                }
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (OnGetViewForRow != null)
            {
                return OnGetViewForRow(position, convertView, parent);
            }

            View view = convertView;
            try
            {
                // A new row is inflated only when no recycled view is passed in.
                if (view == null)
                {
                    LayoutInflater layoutInflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
                    view = layoutInflater.Inflate(_rowResourceId, null);
                }

                RssItemRecord item = GetItem(position);

                if (item != null)
                {
                    var titleTextView = view.FindViewById<TextView>(Resource.Id.rssFeedArticleTitle);
                    titleTextView.Text = item.TitleFiltered;

                    var dateTextView = view.FindViewById<TextView>(Resource.Id.rssFeedArticlePubDate);
                    dateTextView.Text = item.PubDateTimeFormatted;

                    // A thumbnail is shown only when the enclosure type contains "image". The file
                    // is fetched and decoded on a worker.
                    FrameLayout frameLayout = view.FindViewById<FrameLayout>(Resource.Id.rssFeedImageLayout);
                    // Rows are recycled, so the frame is emptied before any new thumbnail is
                    // added.
                    frameLayout.RemoveAllViews();
                    if (item.Enclosure != null && item.Enclosure.Type.Contains("image"))
                    {
                        // put the image in the view
                        string imageURL = item.Enclosure.Url;

                        ImageView thumbImageView = new ImageView(this.Context);
                        // Context must be an Activity, because the decoded bitmap is handed back
                        // through RunOnUiThread. The ImageView is added to the frame at once and
                        // gets its bitmap when the worker finishes.
                        ThreadPool.QueueUserWorkItem(state =>
                        {
                            string file = DownloadedFilesCache.GetOrDownloadFile2(imageURL);
                            Bitmap imgBitmap = BitmapFactory.DecodeFile(file);
                            ((Activity)Context).RunOnUiThread(() => thumbImageView.SetImageBitmap(imgBitmap));
                        });

                        frameLayout.AddView(thumbImageView);
                    }
                }
                return view;

            }
            catch (System.Exception ex)
            {
                Logger.LogException(ex);
                // On failure the row as filled so far is returned.
                return view;
            }
        }
    }
}
