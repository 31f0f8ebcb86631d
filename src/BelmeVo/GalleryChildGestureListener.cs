/*
 * Lets a page inside a Gallery pass horizontal gestures up to that Gallery. A GestureDetector
 * built by GalleryChildIOnTouchListener feeds this listener. When a fling or scroll is mainly
 * horizontal, it is forwarded to the gallery's own OnFling or OnScroll. Otherwise the default
 * listener behaviour handles it, which leaves vertical movement to the child page.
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
    /// This class is used to help put gestures in child pages into the parent gallery object
    /// Because of some poor design logic, the Gallery object consumes all touch events
    /// and then only allows the OnSingleTapUp method to get triggered on a view finally.
    /// To get around this, we must catch the OnFling event, replicate the touch event
    /// that onFling receives, and then pass it up to the Gallery object, which will
    /// then perform the default onFling action (in our case, moving to the the next page).
    /// </summary>
    class GalleryChildGestureListener :  GestureDetector.SimpleOnGestureListener
    {
        /*** Member Variables *******************************/
        // This is the gallery object we will send our fling event to if
        // we catch one in the child's page OnFling.
        private Gallery _gallery = null;
        
        /*****************************************************/
        public GalleryChildGestureListener(Gallery gallery)
        {
            // May be null; both overrides then always fall through to the base behaviour.
            _gallery = gallery;
        }

        /*****************************************************/
        /// <summary>
        /// OnFling is triggered by swiping in one direction while touch is active.
        /// </summary>
        /// <param name="e1"></param>
        /// <param name="e2"></param>
        /// <param name="velocityX"></param>
        /// <param name="velocityY"></param>
        /// <returns></returns>
        public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            // If this distinctly IS a horizontal swipe, then pass this fling event
            // to the top gallery so that it can do its normal fling.
            if ((_gallery != null) && (Math.Abs(velocityX) > Math.Abs(velocityY)) && ( Math.Abs(velocityX) > 0))
            {
                // Horizontal speed is doubled before forwarding, so 800 becomes 1600.
                float newVelocityX = velocityX * 2;

                // Sometimes we get crazy swings on this...if so, just use the original value.
                if (Math.Abs(newVelocityX) > 2000 )
                {
                    // Beyond 2000 in either direction the undoubled speed is sent instead: 1200
                    // doubles to 2400, so 1200 is passed; -1500 gives -3000, so -1500 is passed.
                    newVelocityX = velocityX;
                }

                // Vertical velocity is passed unchanged. The gallery's return value becomes the
                // detector's result, which GalleryChildIOnTouchListener uses to decide whether the
                // touch was consumed.
                return _gallery.OnFling(e1, e2, newVelocityX, velocityY);
            }
            else
            {
                // Mainly vertical flings go to the default listener, which returns false and so
                // leaves the event unconsumed.
                return base.OnFling(e1, e2, velocityX, velocityY);
            }
        }

        /*****************************************************/
        /// <summary>
        /// OnScroll occurs when touch is active and there has been movement
        /// by the user in any direction
        /// </summary>
        /// <param name="e1"></param>
        /// <param name="e2"></param>
        /// <param name="distanceX"></param>
        /// <param name="distanceY"></param>
        /// <returns></returns>
        public override bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            // If this distinclty IS a horizontal swipe, then pass this fling event
            // to the top gallery so that it can do its normal fling.
            if ( (_gallery != null) && Math.Abs(distanceX) > Math.Abs(distanceY))
            {
                // Logs every horizontal scroll step, and OnScroll fires many times during a single
                // drag.
                Logger.WriteLineDebugging(string.Format("GalleryChildGestureListener.OnScroll({0},{1})", distanceX, distanceY));

                // Scroll distances are forwarded unscaled, unlike fling velocity.
                return _gallery.OnScroll(e1, e2, distanceX, distanceY);
            }
            else
            {
                // A tie between the X and Y distances counts as vertical and is not forwarded.
                return base.OnScroll(e1, e2, distanceX, distanceY);
            }
        }
    }
}
