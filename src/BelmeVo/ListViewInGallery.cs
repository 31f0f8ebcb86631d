/*
 * Provides a ListView that hands its touch events to a GalleryChildIOnTouchListener, so it can sit
 * inside a Gallery, and a Gallery subclass that damps horizontal flings. Each ListViewInGallery
 * constructor that takes a Context calls InitializeGallery, which installs the listener.
 * GallerySlow caps or scales the horizontal fling velocity before passing it to the normal Gallery
 * fling handling.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    /// <summary>
    /// A ListView which overrides the touch listener so that it works properly inside a Gallery.
    /// Received from http://stackoverflow.com/questions/910757/android-how-to-mix-touch-events-between-gallery-and-listview
    /// 9/10/2012.
    /// </summary>
    public class ListViewInGallery : ListView
    {
        private Gallery _gallery = null;

        /// <summary>
        /// This constructor wraps an existing Java object from its JNI handle. It does not call
        /// InitializeGallery, so it installs no touch listener.
        /// </summary>
        public ListViewInGallery(IntPtr dnu) : base(dnu, Android.Runtime.JniHandleOwnership.TransferGlobalRef) { }

        public ListViewInGallery(Context context) : base(context) { InitializeGallery(context); }

        public ListViewInGallery(Context context, IAttributeSet attrs) : base(context, attrs) { InitializeGallery(context); }

        public ListViewInGallery(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { InitializeGallery(context); }

        /// <summary>
        /// Returns early once a gallery has been stored. This keeps a second touch listener from
        /// replacing the first.
        /// </summary>
        private void InitializeGallery(Context context)
        {
            if (_gallery != null)
            {
                return;
            }

            Gallery gallery = null;
            if (context != null && context is Android.App.Activity)
            {
                Android.App.Activity activity = (Android.App.Activity)context;
                if (gallery != null && gallery is GallerySlow)
                {
                    _gallery = gallery;
                }
            }

            this.SetOnTouchListener(new GalleryChildIOnTouchListener(gallery));
        }
    }

    public class GallerySlow : Gallery
    {
        public GallerySlow(Context context) : base(context) { }

        public GallerySlow(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public GallerySlow(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }

        public override bool OnFling(global::Android.Views.MotionEvent e1, global::Android.Views.MotionEvent e2, float velocityX, float velocityY)
        {
            Logger.WriteLineDebugging(string.Format("GallerySlow.OnFling() Vel X = {0}, Vel Y = {1})", velocityX, velocityY));

            //Throttling - For now this is a magic number = 2000;
            //Slow down if you see that its going too fast. 
            float maxVelocity = 2000;

            float velocityXAdj = velocityX;
            // Speeds beyond 2000 in either direction are clamped to 2000 with their sign kept.
            // Slower flings are divided by 3.5. For example, 5000 becomes 2000, -5000 becomes
            // -2000, and 1200 becomes about 342.9.
            if (Math.Abs(velocityX) > maxVelocity)
            {
                velocityXAdj = maxVelocity;
                // In this branch the absolute speed is above 2000, so any negative velocity passes
                // this test and gets its sign restored.
                if (velocityX < -1)
                {
                    velocityXAdj *= -1.0f;
                }
            }
            else
            {
                velocityXAdj = velocityX / 3.5f;
            }

            // Only the horizontal speed is changed. The vertical velocity and both motion events
            // are passed through as received.
            return base.OnFling(e1, e2, velocityXAdj, velocityY);
        }
    }
}
