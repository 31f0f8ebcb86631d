/*
 * Shows a feed list for YouTube items, reusing the generic feed article list activity but drawing
 * each row itself. OnCreate routes the adapter's row drawing to GetViewForRow, which fills in the
 * title and date and loads a thumbnail in the background. Tapping a row opens the item's player
 * address with whatever app the system picks.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	[Activity(Label = "@string/USEmbassyMediaKit", LaunchMode=LaunchMode.SingleTask)]			
	public class YoutubeListActivity : GenFeedArticlesListActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
		    base.OnCreate(bundle);

		    // From here on, every row in the list is drawn by GetViewForRow below.
		    _listAdapter.OnGetViewForRow = GetViewForRow;
		}

		/// <summary>
		/// GetViewForRow also uses this layout when it has no recycled view to reuse.
		/// </summary>
		protected override int GetRowLayoutId()
		{
			return (Resource.Layout.FeedArticleListRow_YouTubeArticlesRow);
		}

        public View GetViewForRow(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			try
			{
				// Android passes a recycled row as convertView when it has one. Only when there is
				// none is a new row inflated, and it is inflated without a parent so it is not
				// attached.
				if (view == null)
				{
					view = LayoutInflater.Inflate(GetRowLayoutId(), null);
				}


				// A null record at this position leaves the row unchanged, including any text left
				// over from its earlier use.
				RssItemRecord itemRecord = _listAdapter.Items[position];

				if (itemRecord != null)
				{
					TextView auxTextView = view.FindViewById<TextView>(Resource.Id.rowTitleTextView);
					// Each view lookup is null-checked, so the method still works with a row
					// layout that lacks one of these fields.
					if (auxTextView != null)
					{
						auxTextView.Text = itemRecord.TitleFiltered;
					}  

					auxTextView = view.FindViewById<TextView>(Resource.Id.rowDateTextView);
					if (auxTextView != null)
					{
						auxTextView.Text = itemRecord.PubDateTimeFormatted;
					}  


					ImageView auxUrlImageView = view.FindViewById<ImageView>(Resource.Id.rowFeedImageView);
					if (auxUrlImageView != null)
					{                        
						// Thumbnail is fetched through the file cache and decoded on a worker. Rows
						// are recycled, so it is shown only if the row still wants it.
						var auxThumbnail = itemRecord.MediaRecord.GetDefaultThumbnail();
						// Rows without a default thumbnail drop whatever image a reused view
						// already showed.
						if (auxThumbnail != null)
						{
							// The tag records which URL this view expects now. The UI-thread
							// callback compares against it so that a slow load for an earlier row
							// does not overwrite the recycled view.
							auxUrlImageView.Tag = auxThumbnail.Url;
							ThreadPool.QueueUserWorkItem(state =>
							{
								// Downloading and decoding run on a pool thread, and only the
								// final SetImageBitmap is posted back, because views may be
								// changed only on the UI thread.
								var auxAppFilename = DownloadedFilesCache.GetOrDownloadFile2(auxThumbnail.Url);
								var auxBitmap = BitmapFactory.DecodeFile(auxAppFilename);
								RunOnUiThread(() =>
								{
									if ((string)auxUrlImageView.Tag == auxThumbnail.Url)
										auxUrlImageView.SetImageBitmap(auxBitmap);
								});
							});
						}
						else
						{
							auxUrlImageView.Tag = null;
							auxUrlImageView.SetImageBitmap(null);
						}
					}
				}
				 

				return view;
			}
			catch(Exception ex)
			{
				Logger.LogException(ex);
				// On failure the row as filled so far is returned.
				return view;
			}
		}

	    protected override void HandleFeedArticleClicked(
			RssItemRecord itemRecord,
			AdapterView.ItemClickEventArgs args)
		{
			// The item's Player address goes to ActionView, so the system chooses an app to play
			// it. A tap on a null record does nothing.
			if (itemRecord != null)
			{
				var uri = Android.Net.Uri.Parse(itemRecord.MediaRecord.Player);

				var intent = new Intent(Intent.ActionView, uri);
				this.StartActivity(intent);
			}

		}

	}
}
