/*
 * Wraps GridView with constructors that match the platform's; the ones that take a context also
 * call InitializeGallery, which does nothing.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.OS;
using Android.Runtime;

namespace BelmeVo
{
    public class GridViewInGallery : GridView
    {
        /** The gallery. */
        Gallery _gallery;

        /// <summary>
        /// Used by the Xamarin.Android runtime to wrap an existing Java object, taking over its JNI
        /// global reference.
        /// </summary>
        public GridViewInGallery(IntPtr dnu) :
            base(dnu, JniHandleOwnership.TransferGlobalRef)
        {
        }


        public GridViewInGallery(Context context) : base(context)
        {
            InitializeGallery(context);
        }

        public GridViewInGallery(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            InitializeGallery(context);
        }

        public GridViewInGallery(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            InitializeGallery(context);
        }

        void InitializeGallery(Context context)
        {
        }
    }
}
