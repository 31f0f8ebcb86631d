/*
 * Binds a list of embassies to rows of the embassies_list_item layout, each showing the embassy's
 * display title and its flag. Rows read from the adapter's own list rather than the base
 * ArrayAdapter's storage, and recycled row views are refilled in place.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.OS;
using Android.Net;
using Android.Gestures;

using Java.Lang;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	class EmbassyListViewAdapter : ArrayAdapter<QuavoDex.Embassy>
	{
		private List<QuavoDex.Embassy> _items;
		Activity _callingActivity = null;

		public List<QuavoDex.Embassy> Items { get { return _items; } set { _items = value; } }

		public EmbassyListViewAdapter(Context context, int textValueResourceId, List<QuavoDex.Embassy> itemsIn, Activity activityIn)
			: base(context, textValueResourceId)
		{
			// The list is kept here and not handed to the base constructor. GetView indexes it by
			// position, so replacing Items changes what later rows show.
			_items = itemsIn;
			_callingActivity = activityIn;
		}

		/// <summary>
		/// Failures are logged and the row is returned as filled so far.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView; // re-use an existing view, if one is available
			try
			{
				if (view == null) // otherwise create a new one
				{
					LayoutInflater vi = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
					view = vi.Inflate(Resource.Layout.embassies_list_item, null);
				}

				// Position indexes _items directly, so a position past its end throws, is logged,
				// and the unfilled row is returned.
				QuavoDex.Embassy embassy = _items[position];
				if (embassy != null)
				{
					TextView embassyTitleTextView = view.FindViewById<TextView>(Resource.Id.EmbassyTextView);
					if (embassyTitleTextView != null)
					{
						embassyTitleTextView.Text = embassy.TitleToDisplay;
					}
				
					// Show Embassy Flag
					ImageView flagImageView = view.FindViewById<ImageView>(Resource.Id.imageEmbassyFlag);
					if (flagImageView != null)
					{
						// The cache gives a local file path for the flag URL; that file is decoded
						// and set on the row.
						string flagFileName = DownloadedFilesCache.GetOrDownloadFile2(embassy.FlagImageUrl);
						Bitmap flagImage = BitmapFactory.DecodeFile(flagFileName);
						flagImageView.SetImageBitmap(flagImage);
					}
				}
				//used to add it to the listview...
				return view;
			}
			catch (System.Exception ex)
			{
				Logger.LogException(ex);
				return view;
			}
		}
	}
}
