using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;

using Android.Support.V4.App;

using Android.Support.V4.View;

using QuavoDex;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	/// <summary>
	/// Shows the articles of one feed page in a ViewPager, starting at the intent's article index,
	/// with share and open-in-browser actions.
	/// </summary>
	[Activity(Label = "@string/USEmbassyMediaKit", LaunchMode = LaunchMode.SingleInstance)]
	public class ArticleDetailsPagesGalleryActivity : MediaFragmentActivity
	{
		// Send and WebPage carry the numbers MediaFragmentActivity.OnMenuItemSelected dispatches
		// (SHARE_ITEM_ID, OPEN_ITEM_ID); the others have no handler and take numbers no case takes.
		protected enum eMenuIds { Send = SHARE_ITEM_ID, WebPage = OPEN_ITEM_ID, Favorite = 21, Tts = 22, Comment = 23, Back = 24 }

		private string _feedPageId = string.Empty;
		/// <summary>
		/// Comes from the intent and is used only when no saved selection was restored.
		/// </summary>
		private int _articlePageIndex = -1;
		ArticleDetailsPagerAdapter vpAdapter;
		private List<RssItemRecord> _articlePages = new List<RssItemRecord>();
		protected EmbassyPageRecord PageDef
		{
			get { return _pageDef; }
		}
		private EmbassyPageRecord _pageDef;

		protected MediaKit.FeedDefinition FeedDef
		{
			get { return _feedDef; }
		}
		private MediaKit.FeedDefinition _feedDef;

		ProgressDialog _progressDlg = null;
		/// <summary>
		/// The pager position saved in OnSaveInstanceState or kept in OnRestart. -1 means none, so
		/// the intent's index applies.
		/// </summary>
		int _lastSelection = -1;
		private RssFeedArticlesListViewController2 _dataWrapper;

		protected override void OnRestoreInstanceState(Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState(savedInstanceState);
			if (savedInstanceState != null)
			{
				_lastSelection = savedInstanceState.GetInt("itemSelected");
				// This runs during launch before the posted PopulatePagesGallery, so the restored
				// position is in place when the pager is filled.
				savedInstanceState.Clear();
			}
		}

		protected override void OnRestart()
		{
			base.OnRestart();
			// Coming back from the stopped state reloads the pages from the cache and rebuilds the
			// adapter behind a progress dialog, back on the article the user was reading.
			_lastSelection = FindViewById<ViewPager>(Resource.Id.pager).CurrentItem;
			_progressDlg = ProgressDialog.Show(this, "", "Restoring...", true);
			ThreadPool.QueueUserWorkItem(LoadPagesGallery);
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			try
			{
				this.RequestWindowFeature(WindowFeatures.NoTitle);
				SettingsAccessor.CurrentActivity = this;

				// Set our view from the "main" layout resource
				SetContentView(Resource.Layout.ArticleDetailsPagesGallery);

				// Grab the title & Category from the extras (if they exist)
				_feedPageId = Intent.Extras.GetString("FeedPage_Id");
				// "Favorites" means the page is looked up among the saved favourites. Any other
				// value looks it up among the selected embassy's pages.
				string arCategories = Intent.Extras.GetString("Categories");
				_articlePageIndex = Intent.Extras.GetInt("Article_Index");

				Logger.WriteLineDebugging("ArticleDetailsPagesGalleryActivity.OnCreate()");

				SetupHeaderFields();

				if (arCategories.Equals("Favorites"))
				{
					var favPages = FavoritePagesAccessor.GetPages();
					foreach (EmbassyPageRecord page in favPages)
					{
						// There is no break, so if ids repeat the last match wins. With no match
						// _pageDef stays null, and building _feedDef below throws into the catch.
						if (page.ID == _feedPageId)
						{ _pageDef = page; }
					}
				}
				else
				{
					_pageDef = SelectedEmbassyPages.GetPageWithId(_feedPageId);
				}

				// DataWrapper and both pager adapters read this, so it must be set before the load
				// is queued.
				_feedDef = new MediaKit.FeedDefinition
				{
					Title = _pageDef.Title,
					Url = _pageDef.FeedUrl,
					Group = _pageDef.Category,
					HideTitle = !_pageDef.ShowArticleTitle,
					Type = EmbassyPageToFeedPageConversion.GetFeedType(_pageDef.FeedType)
				};


				// Where we will show our list (and use the nifty list adapter)
				ViewPager viewPager = FindViewById<ViewPager>(Resource.Id.pager);
				// An empty adapter gives the pager something to show during the background load.
				// PopulatePagesGallery replaces it.
				vpAdapter = new ArticleDetailsPagerAdapter(SupportFragmentManager, _feedDef);

				if (viewPager != null)
				{
					viewPager.Adapter = vpAdapter;					
				}

				// Prepare for threads
				_progressDlg = ProgressDialog.Show(this, "", "Initializing...", true);

				// Load the articles in the background
				ThreadPool.QueueUserWorkItem(LoadPagesGallery);
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}

		/// <summary>
		/// Created on first access, which happens on the pool thread in LoadPagesGallery.
		/// </summary>
		private RssFeedArticlesListViewController2 DataWrapper
		{
			get
			{
				if (_dataWrapper == null)
				{
					_dataWrapper = new RssFeedArticlesListViewController2(_feedDef);
				}
				return _dataWrapper;
			}
		}

		
		protected override void OnSaveInstanceState(Bundle outState)
		{
			

			base.OnSaveInstanceState(outState);
			ViewPager vpPager = FindViewById<ViewPager>(Resource.Id.pager);
			// Saves the pager position so that a recreated activity reopens the same article.
			outState.PutInt("itemSelected", vpPager.CurrentItem);
		}

		/// <summary>
		/// Runs on a pool thread. An empty or failed load keeps the previous _articlePages, so
		/// after a restart the earlier pages are shown again.
		/// </summary>
		private void LoadPagesGallery(Object state)
		{
			try
			{
				SettingsAccessor.CurrentActivity = this;
				Logger.DebugLoggingOn = true;
				List<RssItemRecord> articles =  DataWrapper.GetDataFromCache();

				if (articles == null || articles.Count == 0)
				{
					Logger.WriteLineDebugging("ERROR: Pages in rss-feed did not load. == " + _pageDef.Title);
				}
				else
				{
					Logger.WriteLineDebugging("Category pages were loaded successfully; count = " + articles.Count.ToString());
					_articlePages = articles;
				}

				// Launch the UI presentation back on the UI thread (doesn't work if we do it on a worker thread)
				RunOnUiThread(PopulatePagesGallery);
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);

				// Dismiss the "loading" progress dialog
				if (_progressDlg != null)
				{
					// The dialog is dismissed here only on an exception. On success
					// PopulatePagesGallery dismisses it.
					_progressDlg.Dismiss();
					_progressDlg = null;
				}
			}
		}

		// Here we take the loaded data and populate the ViewPager with it
		private void PopulatePagesGallery()
		{
			try
			{
				// Where we will show our list (and use the nifty list adapter)
				ViewPager viewPager = FindViewById<ViewPager>(Resource.Id.pager);
				// A new adapter each time, so pages are never added twice after a restart.
				vpAdapter = new ArticleDetailsPagerAdapter(this.SupportFragmentManager, _feedDef);

				int i = 0;
				foreach (RssItemRecord page in _articlePages)
				{
					// Ids are reset to the list position (0, 1, 2, ...). These are the ids usage
					// tracking records for shares and link opens.
					page.Id = i.ToString();
					i++;
					vpAdapter.addItem(page);
				}
				// Wire it up, and we're done!
				viewPager.Adapter = vpAdapter;

				// A saved position, for example after rotation or a restart, takes priority over
				// the intent's index.
				if (_lastSelection != -1)
				{
					viewPager.SetCurrentItem(_lastSelection, false);
				}
				else
				{
					viewPager.SetCurrentItem(_articlePageIndex, false);
				}

				vpAdapter.NotifyDataSetChanged();

				// Dismiss the "loading" progress dialog
				if (_progressDlg != null)
				{
					_progressDlg.Dismiss();
					_progressDlg = null;
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}

		private RssItemRecord GetSelectedRssItem()
		{
			try
			{
				ViewPager viewPager = FindViewById<ViewPager>(Resource.Id.pager);
				if (viewPager != null)
				{
					int selected = viewPager.CurrentItem;
					// Pager positions equal _articlePages indexes because the adapter was filled
					// from this list in order. An out-of-range index is logged and gives null.
					return _articlePages[selected];
				}
				return null;
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
				return null;
			}
		}

		/// <summary>
		/// Builds the share text: title, date and author unless the feed hides titles, then the
		/// description as plain text, then the URL. With no selected article it returns false with
		/// empty strings. Usage is tracked only on success.
		/// </summary>
		protected bool GetArticleDataForSharing(out string subject, out string text, out string menuTitle)
		{
			menuTitle = GetString(Resource.String.ItemMnu_ShareArticleMenuText);
			
			RssItemRecord rssItem = GetSelectedRssItem();
			if (rssItem == null)
			{
				Logger.WriteLine("WARNING in ArcticleDetailsPagesGalleryActivity.GetArticleDataForSharing(): There is not a selected article.");
				subject = "";
				text = "";
				return false;
			}

			subject = rssItem.TitleFiltered;

			StringBuilder textForSend = new StringBuilder();

			// Add the item title
			if (!this.FeedDef.HideTitle)
			{
				if (!string.IsNullOrEmpty(rssItem.TitleFiltered))
				{
					textForSend.AppendLine(rssItem.TitleFiltered);
				}

				// Add pub-date
				if (!string.IsNullOrEmpty(rssItem.PubDate))
				{
					// Append rather than AppendLine, so the author can follow on the same line.
					textForSend.Append(rssItem.PubDateTimeFormatted);
					// Without an author the date ends its own line.
					if (string.IsNullOrEmpty(rssItem.Author)) { textForSend.AppendLine(); }
				}

				// Add author
				if (!string.IsNullOrEmpty(rssItem.Author))
				{
					// With both present this produces "date,  by Author". With the author alone it
					// produces " by Author".
					if (!string.IsNullOrEmpty(rssItem.PubDate)) { textForSend.Append(", "); }
					textForSend.AppendLine(" by " + rssItem.Author);
				}
			}

			// Add the description
			textForSend.AppendLine(HtmlTagsRemover.ConvertHtmlToAsciiText2(rssItem.RichDescription));


			// Add a link to the item in the feed
			textForSend.AppendLine(rssItem.Url);

			text = textForSend.ToString();

			// Track that the article was shared.
			QuavoDex.UsageTracking.AddUsage("ArticleSharedByEmail", rssItem.Id, rssItem.Url);

			return true;
		}

		protected string GetArticleLinkUrl()
		{
			RssItemRecord rssItem = GetSelectedRssItem();
			if (rssItem == null)
			{
				Logger.WriteLine("WARNING in ArcticleDetailsPagesGalleryActivity.GetArticleLinkUrl(): There is not a selected article.");
				return string.Empty;
			}

			// Track that the web page was opened.
			QuavoDex.UsageTracking.AddUsage("ArticleWebPageOpened", rssItem.Id, rssItem.Url);
			return rssItem.Url;
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			int menuItemIndex = 1;
			IMenuItem menuItem = null;

			// Order values 1 to 6 follow insertion order and set the order items appear in the
			// menu.
			menuItem = menu.Add(0, (int)eMenuIds.Favorite, menuItemIndex++, Resource.String.ItemMnu_FavoriteArticleMenuText);
			menuItem.SetIcon(Resource.Drawable.ic_menu_favorite);

			menuItem = menu.Add(0, (int)eMenuIds.Tts, menuItemIndex++, Resource.String.ItemMnu_Tts);
			menuItem.SetIcon(Resource.Drawable.ic_menu_tts);

			menuItem = menu.Add(0, (int)eMenuIds.Comment, menuItemIndex++, Resource.String.ItemMnu_CommentMenuText);
			menuItem.SetIcon(Resource.Drawable.ic_menu_comment);

			menuItem = menu.Add(0, (int)eMenuIds.Back, menuItemIndex++, Resource.String.Main_BackMenuText);
			menuItem.SetIcon(Resource.Drawable.ic_menu_back);

			menuItem = menu.Add(0, (int)eMenuIds.Send, menuItemIndex++, Resource.String.ItemMnu_ShareArticleMenuText);
			menuItem.SetIcon(Resource.Drawable.ic_menu_share);

			menuItem = menu.Add(0, (int)eMenuIds.WebPage, menuItemIndex++, Resource.String.ItemMnu_OpenInWebpMenuText);
			menuItem.SetIcon(Resource.Drawable.ic_menu_compass);

			// We have to return true for the below menu to be displayed at all.
			return true;
		}

		/// <summary>
		/// A chooser lets the user pick the app. Nothing is sent when no article is selected.
		/// </summary>
		protected override void ShareThisPage()
		{
			string subject;
			string text;
			string menuTitle;
			
			bool blnHaveDataToShare = GetArticleDataForSharing(out subject, out text, out menuTitle);
			
			if (blnHaveDataToShare)
			{
				var sendIntent = new Intent(Intent.ActionSend);
				sendIntent.SetType("text/plain");

				sendIntent.PutExtra(Intent.ExtraSubject, subject);
				sendIntent.PutExtra(Intent.ExtraText, text);

				StartActivity(Intent.CreateChooser(sendIntent, menuTitle));
			}
		}

		protected override void OpenTheRssItemLink()
		{
			string urlToOpen = GetArticleLinkUrl();
			if (!string.IsNullOrEmpty(urlToOpen))
			{
				// Opens the link in whichever app handles ACTION_VIEW for this URI.
				Android.Net.Uri uri = Android.Net.Uri.Parse(urlToOpen);
				Intent intent = new Intent(Intent.ActionView, uri);
				StartActivity(intent);
			}
		}
	}
}
