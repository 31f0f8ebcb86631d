/*
 * Feeds a fragment pager from a list of strings, one page per string. Count comes from mCount,
 * which addItem and ClearItems keep equal to the list size. SetCount can also set it directly.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using Android.Support.V4.App;

namespace BelmeVo
{
    class ViewPagerAdapter : FragmentPagerAdapter
    {
        int mCount;
        List<string> mItems;

        public ViewPagerAdapter(FragmentManager fm) : base(fm)
        {
            mCount = 0;
            mItems = new List<string>();
        }

        public override Android.Support.V4.App.Fragment GetItem(int p0)
        {
            // p0 must be below the number of added items. Each call builds a new fragment from
            // that string.
            return new TestFragment(mItems[p0]);
        }

        // Pages are made again on each NotifyDataSetChanged, so a rebuilt pager shows current items.
        public override int GetItemPosition(Java.Lang.Object p0)
        {
            return PositionNone;
        }

        public void ClearItems()
        {
            mItems.Clear();
            mCount = 0;
        }

        public void addItem(string item)
        {
            mItems.Add(item);
            mCount++;
        }

        public string GetTitle(int position)
        {
            return mItems[position].ToUpper();
        }

        public override int Count
        {
            get
            {
                return mCount;
            }
        }

        public void SetCount(int count)
        {
            Console.WriteLine("Setting count to " + count);
            // Values outside 1 to 10, such as 0 or 11, are ignored and cause no refresh. An
            // accepted count also refreshes the pager.
            if (count > 0 && count <= 10)
            {
                mCount = count;
                NotifyDataSetChanged();
            }
        }
    }
}
