/*
 * Touch listener for views inside a gallery page. Each touch event goes to a GestureDetector whose
 * GalleryChildGestureListener forwards horizontal flings and scrolls to the given Gallery.
 */
using System;

using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;

using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    /// <summary>
    /// This class exists just to help customize child view / gallery page gesture detection.
    /// It is used in the TopWebContentPage only.
    /// It does not execute the code, however, it just points to the correct Child GestureListener event.
    /// </summary>
    class GalleryChildIOnTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        /// <summary>
        /// Created once per listener and reused across events, since the detector follows a gesture
        /// from touch down to touch up.
        /// </summary>
        GestureDetector _detector;

        public GalleryChildIOnTouchListener(Gallery gallery)
        {
            _detector = new GestureDetector(new GalleryChildGestureListener(gallery));
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            if (_detector != null)
            {
                if (_detector.OnTouchEvent(e))
                {
                    // NOTE: Sometimes this causes gallery pages to be swiped twice upon a single
                    // user swipe/fling gesture.  To prevent this we return true now. (prev state was false).
                    return true;
                }
            }
            // Events the detector did not act on return false, so the view still gets its normal
            // touch handling.
            return false;
        }
    }
}
