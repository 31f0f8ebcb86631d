/*
 * Shows one category's pages, or the favorites when the category is "Favorites", as fragments in a
 * swipeable pager with a circle indicator. OnCreate reads the extras set by
 * MediaFragmentActivity.OpenPageInCategory2, attaches an empty adapter and shows a progress
 * dialog. LoadPagesGallery then fetches the list into _pages on a pool thread and queues
 * PopulatePagesGallery on the UI thread, which fills the adapter, positions the pager and
 * dismisses the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using QuavoDex;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	/// <summary>
	/// Displays the pages of one category (or the favorites) in a swipeable gallery.
	/// </summary>
	[Activity (Label = "@string/USEmbassyMediaKit")]
	public class PagesInCategoryGalleryActivity : MediaFragmentActivity
	{
		// LOCAL MEMBER VARS
		private string _categoryName = string.Empty;
		private string _selectedPageId = string.Empty;
		/// <summary>
		/// _lastSelection holds the saved position after recreation and stays -1 on a fresh start.
		/// </summary>
		private int _selectedPageIndex = -1;
		private int _lastSelection = -1;

		// RUNTIME VARS
		List<EmbassyPageRecord> _pages = new List<EmbassyPageRecord> ();
		PagesInCategoryPagerAdapter vpAdapter;
		global::ViewPagerIndicator.CirclePageIndicator mIndicator;
		ProgressDialog _progressDlg = null;

		#region Properties

		public string CategoryName
		{
			get{ return _categoryName; }
		}

		#endregion



		// /////////////////////////////////////////////////////////////////////////
		protected override void OnCreate (Bundle bundle)
		{
			if (bundle != null)
			{
				// The bundle is emptied before base.OnCreate sees it, so no saved fragment or view
				// state is restored. The pager is rebuilt from a fresh load, and only the saved
				// position is kept.
				_lastSelection = bundle.GetInt ("itemSelected");
				bundle.Clear ();
			}

			base.OnCreate (bundle);
			try
			{
				// CATEGORY OR FAVORITES
				_categoryName = this.Intent.Extras.GetString ("Category");
				_selectedPageId = this.Intent.Extras.GetString ("Page_Id");
				_selectedPageIndex = this.Intent.Extras.GetInt ("Page_Index");

				// ACTIVITY INITIALIZATION
				this.RequestWindowFeature (WindowFeatures.NoTitle);
				SettingsAccessor.CurrentActivity = this;
				this.SetContentView (Resource.Layout.ViewPagerGalleryActivity);

				Logger.WriteLineDebugging ("PagesInCategoryGalleryActivity.OnCreate()");

				// HEADER FIELDS				
				this.SetupHeaderFields ();

				ViewPager pager = FindViewById<ViewPager> (Resource.Id.viewpager);
				vpAdapter = new PagesInCategoryPagerAdapter (this.SupportFragmentManager);
				if (pager != null)
				{
					pager.Adapter = vpAdapter;
				}
				global::ViewPagerIndicator.PageIndicator mIndicator = FindViewById<global::ViewPagerIndicator.CirclePageIndicator> (Resource.Id.indicator);
				mIndicator.SetViewPager (pager);
				// Progress dialog stays up until PopulatePagesGallery runs on the UI thread or
				// loading fails.
				_progressDlg = ProgressDialog.Show (this, "", "Initializing...", true);
				ThreadPool.QueueUserWorkItem (LoadPagesGallery);
			}
			catch (Exception ex)
			{
				Logger.LogException (ex);
			}
		}

		protected override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);
			ViewPager pager = FindViewById<ViewPager> (Resource.Id.viewpager);
			outState.PutInt ("itemSelected", pager.CurrentItem);
		}

		// /////////////////////////////////////////////////////////////////////////
		private void LoadPagesGallery (Object state)
		{
			try
			{
				SettingsAccessor.CurrentActivity = this;
				Logger.DebugLoggingOn = true;
				// IF loading Category Pages
				List<EmbassyPageRecord> tmp = null;
				// This name selects the user's saved pages instead of a category's pages.
				if (_categoryName.Equals ("Favorites"))
				{
					tmp = FavoritePagesAccessor.GetPages ();
				}
				else
				{
					tmp = SelectedEmbassyPages.GetPagesInCategory (_categoryName);
				}



				// DONE
				if (tmp == null || tmp.Count == 0)
				{
					// On a null or empty result _pages keeps its previous value, which on a fresh
					// start is the empty list, so the gallery gets no pages.
					Logger.WriteLineDebugging ("ERROR: Pages in category did not load.");
				}
				else
				{
					Logger.WriteLineDebugging ("Category pages were loaded successfully; count = " + tmp.Count);
					_pages = tmp;
				}


				// POPULATE PAGES ON UI THREAD
				RunOnUiThread (PopulatePagesGallery);
			}
			catch (Exception ex)
			{
				Logger.LogException (ex);
				// An exception skips PopulatePagesGallery, so the progress dialog is dismissed
				// here instead.
				if (_progressDlg != null)
				{
					_progressDlg.Dismiss ();
					_progressDlg = null;
				}
			}
		}

		// /////////////////////////////////////////////////////////////////////////
		public void PopulateAsync ()
		{
			int pagerPosition;
			ViewPager pager = FindViewById<ViewPager> (Resource.Id.viewpager);
			// The position is read before the new adapter replaces the old one and set again
			// afterwards, so the rebuild keeps the same page in view.
			pagerPosition = pager.CurrentItem;
			PagesInCategoryPagerAdapter pagerAdapter = new PagesInCategoryPagerAdapter (SupportFragmentManager);
			foreach (EmbassyPageRecord page in _pages)
			{
				pagerAdapter.addItem (page);
			}
			pager.Adapter = pagerAdapter;
			vpAdapter.NotifyDataSetChanged ();
			pager.CurrentItem = pagerPosition;
		}

		public void PopulatePagesGallery ()
		{
			try
			{
				// ADD PAGES
				foreach (EmbassyPageRecord page in _pages)
				{
					vpAdapter.addItem (page);
				}

				// Must follow addItem and come before the pager is positioned; the pager reads the
				// adapter's new count only after this notification.
				vpAdapter.NotifyDataSetChanged ();

				ViewPager pager = FindViewById<ViewPager> (Resource.Id.viewpager);
				// Page_Index is applied first, and a saved position then overrides it. A gallery
				// opened at 3 and recreated while showing 5 ends at 5.
				pager.SetCurrentItem (_selectedPageIndex, false);

				if (_lastSelection != -1)
				{
					pager.SetCurrentItem (_lastSelection, false);
				}

				// DONE
				if (_progressDlg != null)
				{
					_progressDlg.Dismiss ();
					_progressDlg = null;
				}
			}
			catch (Exception ex)
			{
				Logger.LogException (ex);
			}
		}

		/// <summary>
		/// MediaFragmentActivity.OpenPageInCategory calls this when the chosen page is in this
		/// category. It jumps without animation.
		/// </summary>
		public void ScrollPageIntoView (int position)
		{
			ViewPager pager = FindViewById<ViewPager> (Resource.Id.viewpager);
			pager.SetCurrentItem (position, false);
		}
	}
}
