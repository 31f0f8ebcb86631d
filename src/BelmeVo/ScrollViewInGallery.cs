/*
 * Sets up a ScrollView so that its touch events go to a GalleryChildIOnTouchListener, which is
 * given a gallery reference.
 */
using Android.Content;
using Android.Widget;
using Android.Util;
using Android.Views;
using Android.App;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	public  class ScrollViewInGallery : ScrollView
	{

		private Gallery _gallery;
		/// <summary>
		/// All constructors route through InitializeGallery, so touch handling is the same however
		/// the view is created.
		/// </summary>
		public ScrollViewInGallery(Context context) : base(context)
		{
			InitializeGallery(context);
		}
		public ScrollViewInGallery(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			InitializeGallery(context);
		}
		public ScrollViewInGallery(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs)
		{
			InitializeGallery(context);
		}
		private void InitializeGallery(Context context)
		{
			// If _gallery is already set, the setup is skipped, so a repeated call adds no second
			// listener.
			if (_gallery != null)
			{
				return;
			}

			Gallery gallery = null;
			if (context != null && context is Activity)
			{

				Activity activity = (Activity)context;
				gallery = null;
				if (gallery != null && gallery is GallerySlow)
				{
					_gallery = (GallerySlow)gallery;
				}
			}
			// This runs whether or not the context is an Activity, and it passes the local gallery
			// rather than the _gallery field.
			this.SetOnTouchListener(new GalleryChildIOnTouchListener(gallery));
		}
	}
}
