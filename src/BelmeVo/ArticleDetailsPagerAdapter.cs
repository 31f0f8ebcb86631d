/*
 * Pager adapter that gives out one article fragment per page, taken from a list of RSS item
 * records added in order through addItem. The page count is kept apart from the list: addItem
 * raises it by one, and SetCount can set it directly within 1 to 10, after which the pager is told
 * to refresh.
 */
using System.Collections.Generic;

using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Support.V4.Widget;

namespace BelmeVo
{
    class ArticleDetailsPagerAdapter : FragmentStatePagerAdapter
    {
        MediaKit.FeedDefinition	    _feedDef;
		
		int mCount;
		int mPosition;
		
		List<Brirorex.Mobile.Framework.RssItemRecord> mItems;
		
		public ArticleDetailsPagerAdapter(Android.Support.V4.App.FragmentManager fm, MediaKit.FeedDefinition feedDef) : base(fm)
		{
			mCount = 0;
			mPosition = 0;
			mItems = new List<Brirorex.Mobile.Framework.RssItemRecord>();
            _feedDef = feedDef;
		}
		
		public override Android.Support.V4.App.Fragment GetItem (int p0)
		{
            return new ArticleDetailsFragment(mItems[p0], _feedDef, mCount, System.Convert.ToInt32(mItems[p0].Id));
		}
		
		public void addItem(Brirorex.Mobile.Framework.RssItemRecord item)
		{
			mItems.Add(item);
			mCount++;
		}

		public override int Count
		{
			get
			{
				return mCount;
			}
		}
		
		
		public override int GetItemPosition (Java.Lang.Object p0)
		{
			return base.GetItemPosition (p0);
		}
		
		
		public void SetCount(int count)
		{
            System.Console.WriteLine("Setting count to " + count);
			// Values out of range are dropped: SetCount(0) or SetCount(11) changes nothing and
			// sends no refresh.
			if (count > 0 && count <= 10)
			{
				mCount = count;
				NotifyDataSetChanged();
			}
		}
	}
}
