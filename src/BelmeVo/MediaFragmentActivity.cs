/*
 * Base activity for the app's screens: it hides the title bar, fills the shared header with the
 * selected embassy's flag and an optional subtitle, and builds and handles the options menu. Menu
 * choices start other activities with clear-top flags, show the pages dialog, or open a page.
 * Opening a page either scrolls a gallery already showing that category or starts a
 * PagesInCategoryGalleryActivity with the page's id, index and category as extras. Shortcut pages
 * are the loaded pages flagged ShowOnHomePage.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Brirorex.Mobile.Framework;
using QuavoDex;

namespace BelmeVo
{
	public class MediaFragmentActivity : FragmentActivity
	{
		/// <summary>
		/// OnMenuItemSelected switches on these ids, so each must stay distinct.
		/// </summary>
		protected const int HOME_ITEM_ID = 1;
		protected const int SETTINGS_ITEM_ID = 2;
		protected const int PAGES_ITEM_ID = 3;
		protected const int ABOUT_ITEM_ID = 4;
		protected const int SHARE_ITEM_ID = 5;
		protected const int OPEN_ITEM_ID = 6;
		protected const int FAVORITES_ITEM_ID = 7;
		protected const int SHORTCUT_1_ITEM_ID = 11;
		protected const int SHORTCUT_2_ITEM_ID = 12;

		private const int PAGES_MENU_DIALOG = 1;
		// ///////////////////////////////////////////////////////////////////////
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SettingsAccessor.CurrentActivity = this;
			// Runs after base.OnCreate but before any subclass calls SetContentView, as Android
			// requires window features to be requested before content is added.
			this.RequestWindowFeature (WindowFeatures.NoTitle);
		}

		// ///////////////////////////////////////////////////////////////////////
		protected void SetupHeaderFields ()
		{
			ImageView imageView = FindViewById<ImageView> (Resource.Id.TopBar_HLFlagImageView);

			if (imageView != null)
			{
				// The flag file is fetched or downloaded synchronously on the calling thread,
				// which is the UI thread when a subclass's OnCreate calls this.
				string fullFilePath = DownloadedFilesCache.GetOrDownloadFile2 (
					AppSelections.SelectedEmbassy.FlagWithSealUrl);
				Bitmap bitmap = BitmapFactory.DecodeFile (fullFilePath);
				imageView.SetImageBitmap (bitmap);
			}

			TextView tv = FindViewById<TextView> (Resource.Id.TopBar_TitleTextView);
			// The title keeps its layout text unless a subclass overrides GetPageSubtitle to
			// return a non-empty string.
			if (tv != null && GetPageSubtitle () != string.Empty)
			{
				tv.Text = GetPageSubtitle ();
			}
		}

		protected virtual string GetPageSubtitle ()
		{
			return string.Empty;
		}

		// ///////////////////////////////////////////////////////////////////////
		public override bool OnCreateOptionsMenu (global::Android.Views.IMenu menu)
		{
			bool result = base.OnCreateOptionsMenu (menu);

			// Each added item takes the next order value. With a shortcut page, Home is 1, Pages
			// 2, About 3, the shortcut 4 and Favorites 5. Without one, Favorites takes 4.
			int itemOrder = 1;
			IMenuItem menuItem = null;

			// Home
			menuItem = menu.Add (0, HOME_ITEM_ID, itemOrder++, Resource.String.MenuText_Home);
			menuItem.SetIcon (Resource.Drawable.HomeIconSmall);

			// Shortcut pages
			List<EmbassyPageRecord> shortcutPages = GetShortcutPages ();

			// Pages
			menuItem = menu.Add (0, PAGES_ITEM_ID, itemOrder++, Resource.String.MenuText_Pages);
			menuItem.SetIcon (Resource.Drawable.PagesIconSmall);

			// About
			menuItem = menu.Add (0, ABOUT_ITEM_ID, itemOrder++, Resource.String.MenuText_About);
			menuItem.SetIcon (Resource.Drawable.AboutIconSmall);

			// Only the first shortcut page gets an item, titled with the page's title and showing
			// its mapped icon. None is added when GetShortcutPages returns null or an empty list.
			if (shortcutPages != null && shortcutPages.Count >= 1)
			{
				EmbassyPageRecord page = shortcutPages[0];
				menuItem = menu.Add (0, SHORTCUT_1_ITEM_ID, itemOrder++, new Android.Text.SpannableString (page.Title));
				menuItem.SetIcon (PageIconResourcesMap.GetResourceIdForPageIcon (page.IconId));
			}

			menuItem = menu.Add (0, FAVORITES_ITEM_ID, itemOrder++, "Favorites");
			menuItem.SetIcon (Resource.Drawable.StarOn);


			return result;
		}

		// ///////////////////////////////////////////////////////////////////////
		public override bool OnMenuItemSelected (int featureId, IMenuItem item)
		{
			Logger.WriteLineDebugging (string.Format (
				"MediaKitMenuActivity.OnMenuItemSelected(): featureId = {0}, item.Title = {1}, item.ItemId = {2}",
				featureId, item.TitleFormatted, item.ItemId));

			switch (item.ItemId)
			{
				case HOME_ITEM_ID:
					Intent i = new Intent (this, typeof (TopLevelActivity));
					i.PutExtra ("GoHome", true);
					this.StartActivityClearTop (i);
					break;

				case SETTINGS_ITEM_ID:
					this.StartActivityForResult (new Intent (this, typeof (SettingsPageActivity)), 0);
					break;

				case PAGES_ITEM_ID:
					this.ShowDialog (PAGES_MENU_DIALOG);
					break;

				case ABOUT_ITEM_ID:
					this.StartActivityClearTop (new Intent (this, typeof (AboutPageActivity)));
					break;

				case SHARE_ITEM_ID:
					this.ShareThisPage ();
					break;

				case OPEN_ITEM_ID:// Open the item.Link in the default browser	
					this.OpenTheRssItemLink ();
					break;

				case FAVORITES_ITEM_ID:
					// In TopLevelActivity this scrolls its own pager to the Favorites tab. From
					// any other screen it sets FavoritePagesAccessor.menuFavorites and brings
					// TopLevelActivity back, whose OnResume reads that flag and moves to the same
					// tab.
					if (this.GetType ().ToString ().Contains ("TopLevelActivity"))
					{
						ViewPager pager = (ViewPager)((TopLevelActivity)this).FindViewById (Resource.Id.viewpager);
						pager.SetCurrentItem (((TopLevelActivity)this).favoritesIndex, true);
					}
					else
					{
						Intent i1 = new Intent (this, typeof (TopLevelActivity));
						FavoritePagesAccessor.menuFavorites = true;
						this.StartActivityClearTop (i1);	
					}

					break;

				case SHORTCUT_1_ITEM_ID:
					this.OpenShortcutPage (0);
					break;

				case SHORTCUT_2_ITEM_ID:
					this.OpenShortcutPage (1);
					break;
				default:
					Logger.WriteLineDebugging ("MediaKitMenuActivity.OnMenuItemSelected() - WARNING");
					break;
			}

			// Every id, including unknown ones, reports the selection as handled.
			return true;
		}

		protected void StartActivityClearTop (Intent intent)
		{
			// ClearTop finishes the activities above an existing instance of the target. With
			// TopLevelActivity's single-top launch mode, that instance is reused rather than
			// recreated.
			intent.AddFlags (global::Android.Content.ActivityFlags.ClearTop);
			intent.AddFlags (global::Android.Content.ActivityFlags.BroughtToFront);
			this.StartActivity (intent);
		}

		protected virtual void ShareThisPage ()
		{
			// DO NOTHING; THIS SHOULD BE OVER-RIDDEN IF NEEDED.
		}

		protected virtual void OpenTheRssItemLink ()
		{
			// DO NOTHING; THIS SHOULD BE OVER-RIDDEN IF NEEDED.
		}

		protected override Dialog OnCreateDialog (int id)
		{
			if (id == PAGES_MENU_DIALOG)
			{
				// Usage
				UsageTracking.AddUsage ("ViewedMenuPage");

				// Android keeps the dialog made here for this id and reuses it on later ShowDialog
				// calls, so the usage event above is recorded only on first creation. Choosing a
				// page in it calls OpenPageInCategory.
				MkPagesDialog pagesDlg = new MkPagesDialog (this)
				{
					OpenPageCallback = this.OpenPageInCategory
				};

				return pagesDlg;
			}

			return base.OnCreateDialog (id);
		}

		protected override void OnPrepareDialog (int id, Dialog dialog)
		{
			// OnPrepareDialog runs before every showing, so the pages dialog is refreshed each
			// time it opens although it is created once.
			if (id == PAGES_MENU_DIALOG)
			{
				((MkPagesDialog)dialog).DoOnCreateDialog (this.ApplicationContext);
			}
			else
			{
				base.OnPrepareDialog (id, dialog);
			}
		}

		// ///////////////////////////////////////////////////////////////////////
		// LIST ITEM START ACTIVITY METHODS
		// ///////////////////////////////////////////////////////////////////////
		private void OpenShortcutPage (int index)
		{
			try
			{
				List<EmbassyPageRecord> pages = GetShortcutPages ();
				// A null list or an index past the end does nothing, and exceptions are logged
				// rather than thrown.
				if (pages != null && pages.Count > index)
				{
					EmbassyPageRecord page = pages[index];
					if (page != null)
					{
						OpenPageInCategory (page);
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogException (ex);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="page"></param>
		public void OpenPageInCategory (EmbassyPageRecord page)
		{
			if (page != null)
			{
				// When this is already the gallery for the page's category, the pager scrolls in
				// place instead of starting another gallery.
				if (this is PagesInCategoryGalleryActivity)
				{
					if (((PagesInCategoryGalleryActivity)this).CategoryName == page.Category)
					{
						int newIndex = GetIndexOfPageInCategory (page);
						if (newIndex >= 0)
						{
							((PagesInCategoryGalleryActivity)this).ScrollPageIntoView (newIndex);
						}
						else
						{
							OpenPageInCategory2 (page, this);
						}
					}
					else
					{

						OpenPageInCategory2 (page, this);
					}
				}
				else
				{
					OpenPageInCategory2 (page, this);
				}
			}
		}

		public static void OpenPageInCategory2 (EmbassyPageRecord pageIn, Android.Content.Context context)
		{
			try
			{
				bool showOnOldActivity = false;
				if (showOnOldActivity)
				{
					Type pageActivityType = EmbassyPageActivityTypeMap.GetPageActivityType (pageIn);
					Intent intent = new Intent (context, pageActivityType);
					intent.PutExtra ("Page_Id", pageIn.ID);
					context.StartActivity (intent);
				}
				else
				{
					// The new gallery's OnCreate reads these extras: Category chooses its page
					// list and Page_Index its first position.
					Intent intent = new Intent (context, typeof (PagesInCategoryGalleryActivity));
					List<EmbassyPageRecord> categoryPages = SelectedEmbassyPages.GetPagesInCategory (pageIn.Category);
					int pageIndex = GetIndexOfPageInCategory (pageIn);
					intent.PutExtra ("Page_Id", pageIn.ID);
					intent.PutExtra ("Page_Index", pageIndex);
					intent.PutExtra ("Category", pageIn.Category);
					context.StartActivity (intent);
				}
			}
			catch (Exception ex)
			{
				Logger.LogException (ex);
			}
		}

		public static int GetIndexOfPageInCategory (EmbassyPageRecord pageIn)
		{
			List<EmbassyPageRecord> categoryPages = SelectedEmbassyPages.GetPagesInCategory (pageIn.Category);
			// The loop stops at the first matching ID. If none matches it runs out with i at Count
			// - 1, and only an empty category yields -1. With ids A, B, C, looking up B gives 1
			// and looking up D gives 2.
			int i = -1;
			foreach (EmbassyPageRecord record in categoryPages)
			{
				i++;
				if (record.ID == pageIn.ID)
				{
					break;
				}
			}

			return i;
		}

		// ///////////////////////////////////////////////////////////////////////
		// INTERNAL METHODS
		// ///////////////////////////////////////////////////////////////////////
		private static List<EmbassyPageRecord> GetShortcutPages ()
		{
			try
			{
				// Returns null when pages are not loaded or an exception occurs, and an empty list
				// when no page has ShowOnHomePage.
				if (SelectedEmbassyPages.Pages == null)
				{
					return null;
				}

				List<EmbassyPageRecord> pages = new List<EmbassyPageRecord> ();
				foreach (EmbassyPageRecord page in SelectedEmbassyPages.Pages)
				{
					if (page.ShowOnHomePage)
					{
						pages.Add (page);
					}
				}

				return pages;
			}
			catch (Exception ex)
			{
				Logger.LogException (ex);
				return null;
			}
		}
	}
}
