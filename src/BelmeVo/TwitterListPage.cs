/*
 * List page for Twitter feed entries that draws each row itself, because the constructor routes
 * the list adapter's row requests to GetViewForRow. Each row shows the entry's filtered title and
 * formatted publish date. When the entry has an Atom link marked as an image, the row also shows
 * that image, loaded from the downloaded-file cache.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using QuavoDex;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    /// <summary>
	/// Twitter list page.
    /// Displays a list of twitter feed entries with their image.
	/// </summary>
    public class TwitterListPage : GenFeedArticlesListPage2
    {
        public TwitterListPage (Context context, EmbassyPageRecord page) : base(context, page)
        {
            _listAdapter.OnGetViewForRow = GetViewForRow;
        }


        protected override int GetRowLayoutId()
        {
            return Resource.Layout.CellTwitter;
        }


        /// <summary>
        /// Reuses convertView when the list supplies one and inflates the CellTwitter layout
        /// otherwise. Any TextView or ImageView missing from the layout is skipped. Exceptions are
        /// logged and the view is returned as it stands.
        /// </summary>
        public View GetViewForRow (int position, View convertView, ViewGroup parent)
        {
            View  view = convertView;
            try
            {
                if (view == null) 
                {
                    var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
                    view = inflater.Inflate(GetRowLayoutId(), null); 
                }

                RssItemRecord feedRecord = _listAdapter.GetItem(position);
                
                if (feedRecord != null)
                {
                    var tvTitle = view.FindViewById<TextView>(Resource.Id.cellTwitterTxvTitle);
                    if (tvTitle != null)
                    {
                        tvTitle.Text = feedRecord.TitleFiltered;
                    }
                    
                    var tvPubDate = view.FindViewById<TextView>(Resource.Id.cellTwitterTxvPubDate);
                    if ( tvPubDate != null ) 
                    {
                        tvPubDate.Text = feedRecord.PubDateTimeFormatted;
                    }

                    var ivImage = view.FindViewById<ImageView>(Resource.Id.cellTwitterImageView1);
                    if ( ivImage != null)
                    {
                        // A recycled cell drops the previous entry's image first.
                        ivImage.SetImageBitmap(null);
                        // Picks the first link whose Rel is exactly "image" and whose Href is not
                        // empty. Later image links are ignored, and with none the image stays
                        // cleared.
                        string url = string.Empty;
                        
                        if (feedRecord.Links != null)
                        {
                            foreach (AtomLinkRecord link in feedRecord.Links)
                            {
                                if (link.Rel == "image" && !string.IsNullOrEmpty(link.Href))
                                {
                                    url = link.Href;
                                    break;
                                }
                            }

                            if( ! string.IsNullOrEmpty(url))
                            {
                                // The image comes from a file path returned by the download cache
                                // and is decoded from that file here.
                                string filePath = DownloadedFilesCache.GetOrDownloadFile2(url);
                                
                                Bitmap bitmap = BitmapFactory.DecodeFile(filePath);
                                
                                ivImage.SetImageBitmap(bitmap);
                            }
                        }
                    }
                                        
                } // if (feedRecord != null)
                
                return view;
            }
            catch (System.Exception ex)
            {
                Logger.LogException(ex);
                // Returns the row, possibly half filled, instead of rethrowing, so one bad entry
                // does not stop the list.
                return view;
            }
        }
    }
}
