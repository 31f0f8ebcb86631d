/*
 * WebView subclass meant to sit inside a Gallery. Scrolls that lean horizontal go to the stored
 * gallery, and a touch listener built around the gallery is installed when the view is created.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.OS;
using Android.Webkit;

namespace BelmeVo
{
    public class WebViewInGallery : WebView
    {
        private Gallery _gallery;

		public WebViewInGallery (Context context) : base (context) 
		{
			InitializeGallery(context);
		}
		
		public WebViewInGallery (Context context, IAttributeSet attrs) : base (context, attrs) 
		{
			InitializeGallery(context);
		}
		
		public WebViewInGallery (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs) 
		{
			InitializeGallery(context);
		}
		
		private void InitializeGallery(Context context)
		{
			// All constructors call this; once a gallery is stored, later calls return early.
			if (_gallery != null)
			{
				return; // already initialized.
			}
			
			Gallery gallery = null;

			if (context != null && context is Activity)
			{
				var parent = (Activity)context;
			}
			
			if (gallery != null && gallery is GallerySlow)
            {
	            this._gallery = gallery;
			}
			
			SetOnTouchListener(new GalleryChildIOnTouchListener( gallery) );
		}

		
		public override void ScrollBy (int x, int y)
		{
			// ScrollBy(30, 5) goes to the gallery, while ScrollBy(5, 30) or ScrollBy(10, -10)
			// stays with the WebView.
			if (_gallery != null && System.Math.Abs(x) > System.Math.Abs(y))
			{
				// allow the gallery to scroll horizentally
				_gallery.ScrollBy(x, y);
				return;
			}
			
			// otherwize scroll-by normally (usually verticle)
			base.ScrollBy (x, y);
		}
    }
}
