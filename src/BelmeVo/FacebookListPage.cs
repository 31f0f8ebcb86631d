/*
 * Fills each row of a feed page's list with an RSS item's filtered title, its formatted
 * publication date and the selected embassy's Facebook logo. The constructor hands GetViewForRow
 * to the adapter built by the base page, so the adapter asks this class for every row view. A row
 * passed in for reuse is refilled, and a new one is inflated from GetRowLayoutId otherwise.
 */
using System;

using Brirorex.Mobile.Framework;
using QuavoDex;

using Android.Content;
using Android.OS;
using Android.Graphics;                 // Contains the Bitmap class.
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace BelmeVo
{
    public class FacebookListPage : GenFeedArticlesListPage2
    {
        public FacebookListPage
        (
            Context context,
            EmbassyPageRecord page
        )
            : base(context, page)
        {
            // The base constructor must run first, since it supplies the _listAdapter this
            // assignment uses.
            _listAdapter.OnGetViewForRow = GetViewForRow;
        }

        protected override int GetRowLayoutId()
        {
            return Resource.Layout.list_cell_feed_article2;
        }

        public View GetViewForRow(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            try
            {
                // A reused row still shows its previous item's text and image until each view
                // below is overwritten.
                if (row == null)
                {
                    LayoutInflater inflater = (LayoutInflater)Context.GetSystemService(global::Android.Content.Context.LayoutInflaterService);
                    row = inflater.Inflate(GetRowLayoutId(), null);
                }

                RssItemRecord rssItem = _listAdapter.GetItem(position);
                // A null item leaves the row unchanged, so a reused row keeps its old contents.
                if (rssItem != null)
                {
                    TextView tt = row.FindViewById<TextView>(Resource.Id.title_textview);
                    if (tt != null)
                        tt.Text = rssItem.TitleFiltered;

                    TextView t2 = row.FindViewById<TextView>(Resource.Id.postdate_textview);
                    if (t2 != null)
                        t2.Text = rssItem.PubDateTimeFormatted;

                    ImageView snippetImageView = row.FindViewById<ImageView>(Resource.Id.listitem_iconview);
                    if (snippetImageView != null)
                    {
                        // The logo comes from the selected embassy rather than from the item, so
                        // every row gets the same image.
                        Embassy currentEmbassy = AppSelections.SelectedEmbassy;
                        if (currentEmbassy != null)
                        {
                            String imageUrlOrFileName = currentEmbassy.FacebookLogoUrl;
                            if (!String.IsNullOrEmpty(imageUrlOrFileName))
                            {
                                // The cache returns a local file path, and that file is decoded
                                // again for each row drawn.
                                string fileName = DownloadedFilesCache.GetOrDownloadFile2(imageUrlOrFileName);
                                Bitmap bitmap = BitmapFactory.DecodeFile(fileName);

                                snippetImageView.SetImageBitmap(bitmap);
                            }
                        }
                    }
                }

                return row;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                // If the row fails, it comes back as filled so far.
                return row;
            }
        }
    }
}
