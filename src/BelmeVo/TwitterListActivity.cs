using System;

using Android.Util;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	[Activity(Label = "@string/USEmbassyMediaKit", LaunchMode = LaunchMode.SingleInstance)]
	public class TwitterListActivity : GenFeedArticlesListActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// Rows are built by GetViewForRow instead of the adapter's default, so the fields it
			// looks up must exist in ListRowTwitter.
			_listAdapter.OnGetViewForRow = GetViewForRow;
		}

		protected override int GetRowLayoutId()
		{ return Resource.Layout.ListRowTwitter; }

		#region Overrides

		/// <summary>
		/// Fills one row with title, date and a thumbnail. Any exception is logged and the row is
		/// returned as filled so far.
		/// </summary>
		public View GetViewForRow(int position, View convertView, ViewGroup parent)
		{
			View view = convertView; // re-use an existing view, if one is available
			try
			{
				if (view == null) // otherwise create a new one
				{
					view = LayoutInflater.Inflate(GetRowLayoutId(), null);
				}

				RssItemRecord item = _listAdapter.Items[position];
				if (item != null)
				{
					TextView title = view.FindViewById<TextView>(Resource.Id.Title);
					if (title != null)
					{
						title.Text = item.TitleFiltered;
					}

					TextView datetime = view.FindViewById<TextView>(Resource.Id.PubDate);
					if (datetime != null)
					{
						datetime.Text = item.PubDateTimeFormatted;
					}

					ImageView image = view.FindViewById<ImageView>(Resource.Id.imageInboxAttachement);
					if (image != null)
					{
						// A recycled row drops the previous item's thumbnail first.
						image.SetImageBitmap(null);
						string imageURL = string.Empty;
						if (item.Links != null)
						{
							foreach (AtomLinkRecord rec in item.Links)
							{
								// Only the first link with rel "image" and a non-empty href is
								// used. Without one, the row shows no image.
								if (rec.Rel == "image" && !string.IsNullOrEmpty(rec.Href))
								{
									imageURL = rec.Href;
									break;
								}
							}

							if (!string.IsNullOrEmpty(imageURL))
							{
								string fileName = DownloadedFilesCache.GetOrDownloadFile2(imageURL);
								Bitmap thumbnailBitmap = BitmapFactory.DecodeFile(fileName);
								image.SetImageBitmap(thumbnailBitmap);
							}
						}
					}
				}
				return view;
			}
			catch (Exception ex)
			{
				Brirorex.Mobile.Framework.Logger.LogException(ex);
				return view;
			}
		}

		#endregion
	}
}
