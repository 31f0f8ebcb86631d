// Stands in for the ViewPagerIndicator library (PageIndicator, CirclePageIndicator): marks the pager's current page.
using System;
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace ViewPagerIndicator
{
    public interface PageIndicator
    {
        void SetViewPager(ViewPager view);
    }

    public class CirclePageIndicator : View, PageIndicator
    {
        internal ViewPager Pager;

        public CirclePageIndicator(Context context) : base(context) { }
        public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SetViewPager(ViewPager view) { Pager = view; }

        // The marked page, as the device prints it: "i of n" (counted from 0), or empty with no pager.
        internal string Marked
        {
            get { return Pager == null ? "" : Pager.CurrentItem + " of " + Pager.Count; }
        }
    }
}
