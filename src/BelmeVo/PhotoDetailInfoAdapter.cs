/*
 * Supplies photo detail pages from one shared photo set to a fragment pager that saves page state.
 * The page count is fixed when the adapter is built. Each page is a fragment made from its index
 * and the set. GetItem and DestroyItem first log the title at that index, so the set's title list
 * must have an entry for every position below the count.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using QuavoDex;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    [Android.App.Activity (Label = "My Activity")]			
	class PhotoDetailInfoAdapter : FragmentStatePagerAdapter
	{

		private int count;
		PhotoSetData _item;

		public PhotoDetailInfoAdapter (FragmentManager fm, int Count, PhotoSetData item) : base (fm)
		{
			Brirorex.Mobile.Framework.Logger.WriteLineDebugging ("Creating the adapter");
			count = Count;
			_item = item;
		}

		public override int Count {
			get {
				return count;
			}
		}

		public override Fragment GetItem (int p0)
		{
			Brirorex.Mobile.Framework.Logger.WriteLineDebugging ("Calling getItem: " + _item.photoTitles [p0]);
			return photoDetailFragment.newInstance (p0, _item);
		}

		public override void DestroyItem (ViewGroup p0, int p1, Java.Lang.Object p2)
		{
			Brirorex.Mobile.Framework.Logger.WriteLineDebugging ("Calling DestroyItem " + _item.photoTitles [p1] + " ViewGroup = " + p0.ToString () + " Object = " + p2.ToString ());
			// The base call saves the fragment's state and removes it from the pager.
			base.DestroyItem (p0, p1, p2);
		}

		void downloadImages (object state)
		{
			// The cast throws unless state is a boxed Int32.
			Int32 poolLocation = (Int32)state;
			FlickrWebService flickr = new FlickrWebService (AppConstants.FlickrAPIKey);
			flickr.getPhotoAtLocation (_item, poolLocation);
            // After the photo at that position is fetched into the shared set, the pager is told
            // its data changed so it refreshes its pages.
            this.NotifyDataSetChanged();
        }
	}
}
