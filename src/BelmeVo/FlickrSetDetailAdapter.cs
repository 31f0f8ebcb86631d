/*
 * Feeds a pager one FlickrSetDetailFragment per photoset, and each fragment is given its position
 * and the shared list.
 */
using System;
using System.Collections.Generic;
using Android.Support.V4.App;
using Android.Views;
using Android.Content;
using Android.Support.V4.View;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	class FlickrSetDetailAdapter : FragmentStatePagerAdapter
	{
		private int _count;
		private List<PhotoSetData> _items;

		public FlickrSetDetailAdapter(FragmentManager fm, List<PhotoSetData> items) : base(fm) 
		{
			// The page count is fixed here, so items added to the shared list later add no pages.
			// A null list throws at this line.
			_count = items.Count;
			_items = items;
		}
		public override int Count
		{
			get { return _count; }
		}
		// Return an instance of our FlickrSetDetailFragment
		public override Android.Support.V4.App.Fragment GetItem(int p0)
		{
			Logger.WriteLineDebugging("p0 " + p0);
			return FlickrSetDetailFragment.newInstance(p0, _items);
		}

		public override void DestroyItem(ViewGroup p0, int p1, Java.Lang.Object p2)
		{
			base.DestroyItem(p0, p1, p2);
		}
	}
}
