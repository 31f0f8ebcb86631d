using Android.Content;
using Android.Widget;
using Android.Util;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	public class FlickrDetailContent : FrameLayout
	{
		private PhotoSetData _items;
		private int _position;
		
		public FlickrDetailContent(Context context, IAttributeSet attrs) : base(context, attrs) 
		{
			Initialize();
		}
		
		public FlickrDetailContent(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) 
		{
			Initialize();
		}
		
		public FlickrDetailContent(Context context, PhotoSetData items, int position) : base(context) 
		{
			_items = items;
			_position = position;
			Initialize();
		}

		/// <summary>
		/// Only the constructor that takes items sets _items and _position, and the title lookup
		/// below depends on them; a view inflated from XML has no items and keeps the layout's text.
		/// </summary>
		private void Initialize()
		{
			Android.Views.LayoutInflater lInflater =
					(Android.Views.LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
			// Inflating with this as root attaches the layout, so FindViewById below can find the
			// TextView.
			lInflater.Inflate(Resource.Layout.flickrdetailcontent, this);

			TextView passiveText = FindViewById<TextView>(Resource.Id.TextView);
			if (_items != null)
				passiveText.Text = (string)_items.photoTitles[_position];
		}
	}
}
