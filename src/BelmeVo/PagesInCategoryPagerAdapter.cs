/*
 * Supplies fragment pages, one for each added record, each built from the record at its position.
 * addItem appends a record and raises the count by one. SetCount instead sets the count directly
 * and notifies the pager.
 */
using System;
using System.Collections.Generic;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using QuavoDex;
using Android.Content;

namespace BelmeVo
{
	public class PagesInCategoryPagerAdapter : FragmentPagerAdapter
	{
		private int mCount = 0;
		private List<EmbassyPageRecord> mItems = new List<EmbassyPageRecord>();
		
		public PagesInCategoryPagerAdapter (FragmentManager fm) : base(fm)
		{ 
			
		}

		public override Fragment GetItem(int p0)
		{
			return new PagesInCategoryFragment(mItems[p0]);
		}

		public void addItem(EmbassyPageRecord item)
		{
			mItems.Add(item);
			mCount++;
		}

		public override int  Count {
			get { return mCount;}
		}
		
		public void SetCount(int count)
		{
			System.Console.WriteLine("Setting count to " + count);
			// Only values from 1 to 10 are accepted, so SetCount(12) or SetCount(0) changes
			// nothing and sends no notification.
			if (count > 0 && count <= 10)
			{
				mCount = count; 
				this.NotifyDataSetChanged();
			}
		}
	}
}
