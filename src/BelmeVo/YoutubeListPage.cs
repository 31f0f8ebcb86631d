/*
 * Shows a feed page of videos as a list, using a row layout with a title, a date and a thumbnail.
 * The adapter is given a row-binding callback that loads thumbnails on worker threads, and a
 * tapped video is opened in whatever app handles its player link.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Views;
using Android.Widget;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	public class YoutubeListPage : GenFeedArticlesListPage2
	{
		public YoutubeListPage(Context context, QuavoDex.EmbassyPageRecord page) : base(context, page)
		{
			// This runs after the base constructor has built _listAdapter and started loading, and
			// it routes row rendering to GetViewForRow.
			_listAdapter.OnGetViewForRow = GetViewForRow;
		}

		protected override int GetRowLayoutId()
		{
			return Resource.Layout.youtubeCell;
		}

		/// <summary>
		/// Reuses convertView when the list supplies one and inflates a new row only when none is
		/// given. Each lookup is null-checked, so a row layout without one of the fields still
		/// binds the others.
		/// </summary>
		public View GetViewForRow(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			try
			{
				if (view == null)
				{
					LayoutInflater inflater = (LayoutInflater)Context.GetSystemService("layout_inflater");
					view = inflater.Inflate(GetRowLayoutId(), null);
				}
				RssItemRecord rowRecord = _listAdapter.GetItem(position);
				if (rowRecord != null)
				{
					TextView txtMainField = view.FindViewById<TextView>(Resource.Id.youtubeTitle);
					if (txtMainField != null)
						txtMainField.Text = rowRecord.TitleFiltered;

					TextView txtDate = view.FindViewById<TextView>(Resource.Id.youtubeDate);
					if (txtDate != null)
						txtDate.Text = rowRecord.PubDateTimeFormatted;

					ImageView imgView = view.FindViewById<ImageView>(Resource.Id.youtubeThumbnail);
					if (imgView != null)
					{
						MediaGroupThumbnail mediaThumbnail = rowRecord.MediaRecord.GetDefaultThumbnail();
						if (mediaThumbnail != null)
						{
							var thumbnailUrl = mediaThumbnail.Url;

							// Gets the thumbnail from the file cache, downloading it if needed, on a
							// worker. Rows are recycled, so it is shown only if the row still wants it.
							imgView.Tag = thumbnailUrl;
							ThreadPool.QueueUserWorkItem(state =>
							{
								var path = DownloadedFilesCache.GetOrDownloadFile2(thumbnailUrl);
								Bitmap bmp = BitmapFactory.DecodeFile(path);
								((Activity)Context).RunOnUiThread(() =>
								{
									// The Tag check compares the URL captured when this download
									// started with the row's current Tag, so a row that has since
									// been rebound to another video keeps its own image.
									if ((string)imgView.Tag == thumbnailUrl)
										imgView.SetImageBitmap(bmp);
								});
							});
						}
						else
						{
							// A recycled row drops the previous item's thumbnail.
							imgView.Tag = null;
							imgView.SetImageBitmap(null);
						}
					}
				}
				return view;
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
				// If binding fails, the row as filled so far is returned.
				return view;
			}
		}

		/// <summary>
		/// Records a ViewedVideo usage event with the item id and URL, then hands the player link
		/// to the system with ActionView, so the system decides which app plays it.
		/// </summary>
		protected override void HandleFeedArticleClicked(RssItemRecord itemRecord, AdapterView.ItemClickEventArgs args)
		{
			if (itemRecord != null)
			{
				//Tracking
				QuavoDex.UsageTracking.AddUsage("ViewedVideo", new string[] { itemRecord.Id, itemRecord.Url });

				Android.Net.Uri uri = Android.Net.Uri.Parse(itemRecord.MediaRecord.Player);

				Intent intent = new Intent(Intent.ActionView, uri);
				Context.StartActivity(intent);
			}
		}
	}
}
