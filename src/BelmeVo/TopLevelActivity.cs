/*
 * Home screen: a pager with a Welcome tab, one tab per category of the selected embassy, and a
 * Favorites tab. Category names load on a pool thread, and PopulatePagesGallery fills the adapter
 * on the UI thread behind a progress dialog. FavoritePagesAccessor links it to other screens:
 * Changed makes OnResume clear and reload the tabs, and menuFavorites asks it to move to the
 * Favorites tab at favoritesIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using QuavoDex;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	[Activity (Label = "@string/USEmbassyMediaKit", Icon = "@drawable/launcherIcon", LaunchMode = global::Android.Content.PM.LaunchMode.SingleTop)]
	public class TopLevelActivity : MediaFragmentActivity
	{		
		// LOCAL MEMBER VARS
		private int _lastSelection = -1;

		// RUNTIME VARS
		ViewPagerAdapter vpAdapter;
		global::ViewPagerIndicator.CirclePageIndicator mIndicator;
		private bool _goHome = false;
		/// <summary>
		/// Set when a Favorites jump is requested while favorites changed, so the jump waits until
		/// the asynchronous reload has rebuilt the tabs.
		/// </summary>
		private bool menuFavoritesAndFavoriteChanged;


		ProgressDialog _progressDlg = null;
		List<string> _categories = new List<string> ();
		/// <summary>
		/// Position of the Favorites tab, read by MediaFragmentActivity's Favorites menu item. It
		/// stays 0 until the first load finishes.
		/// </summary>
		public int favoritesIndex = 0;

		// /////////////////////////////////////////////////////////////////////////
		protected override void OnCreate (Bundle bundle)
		{
			if (bundle != null)
			{
				_lastSelection = bundle.GetInt ("itemSelected");
				// The bundle is emptied before base.OnCreate, so no fragment state is restored and
				// the tabs are rebuilt from the load. Only the saved position survives.
				bundle.Clear ();
			}
			base.OnCreate (bundle);
			try
			{
				Logger.DebugLoggingOn = true;
				this.RequestWindowFeature (WindowFeatures.NoTitle);
				SettingsAccessor.CurrentActivity = this;
				this.SetContentView (Resource.Layout.ViewPagerTopLevelActivity);

				_goHome = this.Intent.Extras.GetBoolean ("GoHome");

				// A NewEmbassy extra refreshes the pages before the header and tabs are built from
				// them.
				bool newEmbassy = this.Intent.Extras.GetBoolean ("NewEmbassy");
				if (newEmbassy)
				{
					SelectedEmbassyPages.RefreshPages ();
				}

				Logger.WriteLineDebugging ("TopLevelActivity.OnCreate()");

				// HEADER FIELDS				
				this.SetupHeaderFields ();


				ViewPager pager = FindViewById<ViewPager> (Resource.Id.viewpager);
				vpAdapter = new ViewPagerAdapter (this.SupportFragmentManager);
				if (pager != null)
				{
					pager.Adapter = vpAdapter;
				}

				global::ViewPagerIndicator.PageIndicator mIndicator = FindViewById<global::ViewPagerIndicator.CirclePageIndicator> (Resource.Id.indicator);
				mIndicator.SetViewPager (pager);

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
			outState.PutInt ("favoritesIndex", favoritesIndex);
			outState.PutInt ("itemSelected", pager.CurrentItem);
		}

		protected override void OnRestoreInstanceState (Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState (savedInstanceState);
			favoritesIndex = savedInstanceState.GetInt ("favoritesIndex", favoritesIndex);
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			// This is computed before Changed and menuFavorites are reset below, because the
			// reload started here finishes later and must still know to jump to Favorites.
			if (vpAdapter != null && FavoritePagesAccessor.Changed && FavoritePagesAccessor.menuFavorites) menuFavoritesAndFavoriteChanged = true;

			if (vpAdapter != null && FavoritePagesAccessor.Changed)
			{
				// Emptying the adapter lets the reload append Welcome, the categories and
				// Favorites again without duplicate tabs.
				vpAdapter.ClearItems ();

				ViewPager pager = FindViewById<ViewPager> (Resource.Id.viewpager);
				pager.Invalidate ();
				_progressDlg = ProgressDialog.Show (this, "", "Updating Favorites", true);
				ThreadPool.QueueUserWorkItem (LoadPagesGallery);


				FavoritePagesAccessor.Changed = false;
			}

			if (FavoritePagesAccessor.menuFavorites)
			{
				// An index of 0 means no load has finished yet, so there is no known Favorites tab
				// to jump to.
				if (favoritesIndex != 0)
				{
					ViewPager pager = FindViewById<ViewPager> (Resource.Id.viewpager);
					pager.SetCurrentItem (favoritesIndex, false);
				}
				FavoritePagesAccessor.menuFavorites = false;
			}
			Logger.WriteLineDebugging ("TopLevelActivity.OnResume() ");
			// Each resume records StartApp and sends the collected usage data.
			UsageTracking.AddUsage ("StartApp");
			UsageTracking.SendUsageTracking ();
		}

		protected override void OnStop ()
		{
			UsageTracking.AddUsage ("CloseApp");
			base.OnStop ();
		}

		protected override  void OnPause ()
		{
			UsageTracking.AddUsage ("CloseApp");
			base.OnPause ();
		}

		// /////////////////////////////////////////////////////////////////////////
		private void LoadPagesGallery (Object state)
		{
			try
			{
				SettingsAccessor.CurrentActivity = this;
				Logger.DebugLoggingOn = true;
				// GET CATEGORIES
				List<string> tmp = SelectedEmbassyPages.CategoryNames;

				// DONE
				if (tmp == null || tmp.Count == 0)
				{
					Logger.WriteLineDebugging ("categories did not load.");
				}
				else
				{
					Logger.WriteLineDebugging ("Embassy pages were loaded successfully; count = " + tmp.Count);
					// A failed load keeps the previous _categories; if none loaded yet, the pager
					// shows Welcome and Favorites alone.
					_categories = tmp;
				}


				// POPULATE PAGES ON UI THREAD
				RunOnUiThread (PopulatePagesGallery);
			}
			catch (Exception ex)
			{
				Logger.LogException (ex);
				if (_progressDlg != null)
				{
					_progressDlg.Dismiss ();
					_progressDlg = null;
				}
			}
		}

		// /////////////////////////////////////////////////////////////////////////

		private void PopulatePagesGallery ()
		{
			try
			{
				vpAdapter.addItem ("Welcome");
				// ADD PAGES
				foreach (string category in _categories)
				{
					vpAdapter.addItem (category);
				}
				vpAdapter.addItem ("Favorites");
				vpAdapter.NotifyDataSetChanged ();

				ViewPager pager = FindViewById<ViewPager> (Resource.Id.viewpager);
				// The saved position is applied only after the notification above has updated the
				// adapter's count.
				if (_lastSelection != -1)
				{
					pager.SetCurrentItem (_lastSelection, false);
				}

				// Welcome is position 0 and the categories take 1 to Count, so Favorites sits at
				// Count + 1. With four categories it is 5.
				favoritesIndex = _categories.Count + 1;

				if (menuFavoritesAndFavoriteChanged)
				{
					pager.SetCurrentItem (favoritesIndex, false);
					menuFavoritesAndFavoriteChanged = false;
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
	}
}
