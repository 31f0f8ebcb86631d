/*
 * Shows a feed article list in which every row also carries the selected embassy's Facebook logo.
 * OnCreate lets the base activity set up the list, then points the adapter's row delegate at
 * GetViewForRow, so the adapter hands all row building back to this class. Rows are inflated from
 * the layout GetRowLayoutId returns and filled from the adapter's Items, with the logo picture
 * fetched through the downloaded-files cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using QuavoDex;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    /// <summary>
    /// SingleInstance makes this activity the only one in its task, so there is never more than one
    /// instance of it.
    /// </summary>
    [Activity(Label = "@string/USEmbassyMediaKit", LaunchMode = Android.Content.PM.LaunchMode.SingleInstance)]
    public class FacebookListActivity : GenFeedArticlesListActivity
    {
        /*****************************************/
        protected override void OnCreate(Bundle bundle)
        {
            // Runs first so the base class has set up _listAdapter before its row delegate is
            // replaced below.
            base.OnCreate(bundle);

            // We need to change the Get View For Row Delegate to have a custom view for the Facebook List.
            _listAdapter.OnGetViewForRow = GetViewForRow;
        }
        /*****************************************/
        protected override int GetRowLayoutId()
        {
            // GetViewForRow inflates this same layout, and the logo only appears if it holds a
            // logoImage view.
            return Resource.Layout.GenFeedArticleRow2;
        }
        /*****************************************/
        public View GetViewForRow(int position, View convertView, ViewGroup parent)
        {
            // This method is called from the list adapter's GetView.
            // It is optional, it allows this class / method to take over the
            // generation of the row for each row.
            View v = convertView;
            try
            {
                // We want to draw an image next to each link to reveal which FB
                // group of posts this link belongs to.
                // NOTE: This does mean downloading one picture for each row in this group.

                if (v == null)
                {
                    // Only new rows are inflated; a recycled convertView already has the layout
                    // and just gets its fields rewritten.
                    v = LayoutInflater.Inflate(this.GetRowLayoutId(), null);
                }

                // Reads from the adapter's own list, the same one its Count comes from, so
                // position stays within that list.
                RssItemRecord rssItem = _listAdapter.Items[position];
                if (rssItem != null)
                {

                    TextView titleTextView = v.FindViewById<TextView>(Resource.Id.articleTitle);
                    // Each view is looked up and null-checked, so a layout lacking one of them
                    // still renders the rest.
                    if (titleTextView != null)
                    {
                        titleTextView.Text = rssItem.TitleFiltered;
                    }

                    TextView pubDateTextView = v.FindViewById<TextView>(Resource.Id.articlePubDate);
                    if (pubDateTextView != null)
                    {
                        pubDateTextView.Text = rssItem.PubDateTimeFormatted;
                    }

                    ImageView logoImageView = v.FindViewById<ImageView>(Resource.Id.logoImage);
                    if (logoImageView != null)
                    {
                        // The logo comes from the app-wide selected embassy, not from the item, so
                        // every row shows the same picture.
                        Embassy embassy = AppSelections.SelectedEmbassy;

                        if (embassy != null)
                        {
                            String logoImageUrl = embassy.FacebookLogoUrl;
                            if (!String.IsNullOrEmpty(logoImageUrl))
                            {
                                // This runs for every row drawn, including recycled ones, and the
                                // returned file path is decoded into a new bitmap each time.
                                String imageFilePath = DownloadedFilesCache.GetOrDownloadFile2(logoImageUrl);
                                Bitmap bitmap = BitmapFactory.DecodeFile(imageFilePath);
                                logoImageView.SetImageBitmap(bitmap);
                            }
                        }
                    }

                }

                return v;
            }
            catch (Exception ex)
            {
                // A failure is logged and the row is still returned, possibly only partly filled,
                // so the list keeps drawing.
                Logger.LogException(ex);
                return v;
            }
        }
    }
}
