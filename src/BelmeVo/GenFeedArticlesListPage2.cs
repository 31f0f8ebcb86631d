/*
 * Shows one feed page as a scrolling list of articles. On construction it inflates the layout,
 * wires the title, the favorites toggle and the list adapter, builds a feed definition from the
 * page record, and then loads the articles. Articles come from the controller's cache on the UI
 * thread, or are downloaded on a thread-pool worker that posts PopulateListView or
 * PopulateListViewFail back through the hosting Activity. The _articles list is shared by the
 * worker, the adapter fill and item clicks. Subclasses change the row layout and the click
 * behavior through the two virtual methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Util;
using Android.Views;
using Android.Widget;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	public class GenFeedArticlesListPage2 : LinearLayout, IContentPage
	{
		private QuavoDex.EmbassyPageRecord _pageDef;
		private MediaKit.FeedDefinition _feedDef;
		private ListView listView;
		private ProgressBar progress;
		private ProgressDialog _progressDlg;

		/// <summary>
		/// Created lazily by DataWrapper from _feedDef, so it must not be read before Initialize
		/// has built _feedDef.
		/// </summary>
		private RssFeedArticlesListViewController2 _dataWrapper;
		protected GenFeedArticlesListAdapter3 _listAdapter;


		protected QuavoDex.EmbassyPageRecord PageDef
		{
			get { return _pageDef; }
		}

		protected MediaKit.FeedDefinition FeedDef
		{
			get { return _feedDef; }
		}

		#region IContentPage Implementation

		public QuavoDex.EmbassyPageRecord PageDefinitionRecord
		{
			get
			{
				return _pageDef;
			}
		}


		#endregion

		/// <summary>
		/// Starts empty so the adapter has a list to bind to before any download finishes;
		/// LoadListView replaces it with the cached or downloaded list.
		/// </summary>
		private List<RssItemRecord> _articles = new List<RssItemRecord>();

		public GenFeedArticlesListPage2(Context context, QuavoDex.EmbassyPageRecord page) : base(context)
		{
			Initialize(page);
		}

		private void Initialize(QuavoDex.EmbassyPageRecord page)
		{
			var inflater =
				(LayoutInflater) Context.GetSystemService("layout_inflater");
			inflater.Inflate(Resource.Layout.genRssFeedList4, this);
			try{
				Logger.WriteLineDebugging("GenFeedArticlesListPage2 - Initialize == " + page.Title);

				_pageDef = page;
				if(_pageDef != null)
				{
					//Display the page title in the header area of the layout.
					TextView title = FindViewById<TextView>(Resource.Id.list_title);
					if(title != null)
					{
						title.Text = _pageDef.Title;
						// Titles longer than 20 characters get a fixed width of 200, so a
						// 25-character title is clipped to that width instead of widening the
						// header.
						if(_pageDef.Title.Length > 20) 
							title.SetWidth(200);
					}

					//Assign an event handler to favorites image button
					ImageButton favButton = FindViewById<ImageButton>(Resource.Id.btnFavAdd);
					favButton.Click += new EventHandler(image_button_Click);
					// The button starts in its remove state when the page is already a favorite,
					// which keeps it in step with the toggle in image_button_Click.
					if (QuavoDex.FavoritePagesAccessor.ContainsPage(_pageDef))
						favButton.SetImageResource(Resource.Drawable.ic_btn_minus_fav);

					//This class is to be used by the RSS/Atom generic interface page implementation
					ListView listView = FindViewById<ListView>(Resource.Id.listView1);
					if (listView == null)
					{
						Logger.WriteLine("ERROR - The ListView was not found in GenFeedArticlesListActivity.OnCreate()");
						return;
					}
					listView.TextFilterEnabled = true;
					// GetRowLayoutId is virtual and is called here, during the base constructor,
					// so a subclass override such as YoutubeListPage's row layout is already in
					// effect.
					_listAdapter = new GenFeedArticlesListAdapter3(Context, GetRowLayoutId(), _articles);
					listView.Adapter = _listAdapter;
					listView.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(listView_ItemClick);

					progress = FindViewById<ProgressBar>(Resource.Id.listProgress);

					// The list stays hidden and the spinner shows until PopulateListView has
					// filled the adapter.
					listView.Visibility = ViewStates.Gone;
					progress.Visibility = ViewStates.Visible;

					// The feed definition must exist before LoadListView runs, because DataWrapper
					// builds its controller from it.
					_feedDef = new MediaKit.FeedDefinition()
					{
						Title = _pageDef.Title,
						Url = _pageDef.FeedUrl,
						Group = _pageDef.Category,
						HideTitle = !_pageDef.ShowArticleTitle,
						Type = QuavoDex.EmbassyPageToFeedPageConversion.GetFeedType(_pageDef.FeedType)
					};

					LoadListView(false);
				}
			}
			catch (Exception ex) //This is just to prevent Zombies
			{
				Logger.LogException(ex);
			}
		}

		private void image_button_Click(object sender, EventArgs e)
		{
			ImageButton btnFav = FindViewById<ImageButton>(Resource.Id.btnFavAdd);
			// Toggles membership: an existing favorite is removed and its icon switches to add,
			// otherwise it is added. Both branches set Changed so other screens can tell that the
			// favorites list was edited.
			if (QuavoDex.FavoritePagesAccessor.ContainsPage(_pageDef) == true)
			{
				QuavoDex.FavoritePagesAccessor.RemovePage(_pageDef);
				btnFav.SetImageResource(Resource.Drawable.btn_plus_fav);
				QuavoDex.FavoritePagesAccessor.Changed = true;

				Toast.MakeText(Context, "Removed " + _pageDef.Title + " from favorites", ToastLength.Short).Show();
			}
			else
			{
				QuavoDex.FavoritePagesAccessor.AddPage(_pageDef);
				btnFav.SetImageResource(Resource.Drawable.ic_btn_minus_fav);
				QuavoDex.FavoritePagesAccessor.Changed = true;

				Toast.MakeText(Context, "Added " + _pageDef.Title + " to favorites", ToastLength.Short).Show();
			}
		}

		protected override void OnWindowVisibilityChanged(ViewStates visibility)
		{
			base.OnWindowVisibilityChanged(visibility);

			Brirorex.Mobile.Framework.Logger.WriteLineDebugging("GenFeedArticlesListPage2 - OnWindowVisibilityChanged.- " + visibility.ToString() + " -- " + _pageDef.Title);
		}

		public override void OnWindowFocusChanged(bool hasWindowFocus)
		{
			base.OnWindowFocusChanged(hasWindowFocus);
			Brirorex.Mobile.Framework.Logger.WriteLineDebugging("GenFeedArticlesListPage2 - OnWindowFocusChanged.- " + hasWindowFocus.ToString() + " -- " + _pageDef.Title);
		}

		/// <summary>
		/// A forced refresh or an empty cache downloads on a worker thread, so the UI thread never
		/// waits on the network. Otherwise the cached articles are shown at once, reusing _articles
		/// when it already holds items.
		/// </summary>
		private void LoadListView(bool forceRefresh)
		{
			try
			{
				if (forceRefresh || DataWrapper.HasDataInCache == false)
				{
					//Articles have not been downloaded yet, download it and them repopulate.
					//This is done so the UI thread doesn't block.
					Logger.WriteLineDebugging("GenFeedArticlesListPage2.LoadListView() - There are NOT pages in the cache. == " + _pageDef.Title);
					ThreadPool.QueueUserWorkItem(LoadListView);
				}
				else
				{
					Logger.WriteLineDebugging("GenFeedArticlesListPage2.LoadListView() - There are pages in the cache. == " + _pageDef.Title);
					//Articles are in the cache, don't download it again, just pull it out!
					if (_articles == null || _articles.Count == 0)
					{
						_articles = DataWrapper.GetDataFromCache();
						Logger.WriteLineDebugging("GenFeedArticlesListPage2.LoadListView() - GetDataFromCache() complete.");
					}
					PopulateListView();
					Logger.WriteLineDebugging("GenFeedArticlesListPage2.LoadListView() - PopulateListView() complete.");
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// Builds the controller on first use and keeps that one instance for the page's lifetime.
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

		/// <summary>
		/// Runs on a thread-pool worker. It downloads the articles, logs the outcome, and posts the
		/// UI updates through the hosting Activity, so Context must be an Activity. An empty or
		/// null result posts PopulateListViewFail to hide the spinner, and PopulateListView is
		/// posted after it.
		/// </summary>
		private void LoadListView(Object state)
		{
			try
			{
				// Turns debug logging on globally for the process, not only for this page.
				Logger.DebugLoggingOn = true;

				Logger.WriteLineDebugging("GenFeedArticlesListPage2 - LoadListView(obj) == " + _pageDef.Title);
				_articles = DataWrapper.GetDataFromServer();
				if (_articles == null || _articles.Count == 0)
				{
					Logger.WriteLineDebugging("GenFeedArticlesListPage2 - LoadListView(obj) - Failed to download articles for feed = " + _feedDef.Title);
					((Activity) Context).RunOnUiThread(PopulateListViewFail);
				}
				else
				{
					Logger.WriteWithTag("Articles Count " + _articles.Count.ToString() + _pageDef.Title, "debugTag");
					Logger.WriteWithTag("Articles " + _articles.Capacity + _pageDef.Title, "debugTag");

					Logger.WriteLineDebugging(String.Format("GenFeedArticlesListPage2 - LoadListView(obj) - Articles for feed were loaded successfully; count = {0} Title = '{1}'", _articles.Count.ToString(), _feedDef.Title));
				}
				((Activity) Context).RunOnUiThread(PopulateListView);
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
				((Activity) Context).RunOnUiThread(PopulateListViewFail);
			}
		}

		/// <summary>
		/// Performs the same adapter fill as PopulateListView and then asks the hosting gallery
		/// activity to repopulate, which requires Context to be a PagesInCategoryGalleryActivity.
		/// </summary>
		private void PopulateListViewAsync()
		{
			try
			{
				Logger.WriteLineDebugging("GenFeedArticlesListPage2 - PopulateListView == " + _pageDef.Title);

				if (listView != null && _articles != null)
				{
					if (_listAdapter.Count != _articles.Count)
					{
						Logger.WriteLineDebugging("GenFeedArticlesListPage2 - PopulateListView - Updating Required");
						foreach (RssItemRecord rssItem in _articles)
						{
							_listAdapter.Add(rssItem);
						}
						_listAdapter.NotifyDataSetChanged();

						listView.Visibility = ViewStates.Visible;
						progress.Visibility = ViewStates.Gone;

						PagesInCategoryGalleryActivity rssfeedgallery = (PagesInCategoryGalleryActivity)Context ;//or other activity

						rssfeedgallery.PopulateAsync();
					}
					else
					{
						Logger.WriteLineDebugging("GenFeedArticlesListPage2 - PopulateListView - Updating NOT Required");
					}
				}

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

		private void PopulateListView()
		{
			try
			{
				Logger.WriteLineDebugging("GenFeedArticlesListPage2 - PopulateListView == " + _pageDef.Title);

				// Looks up the list and the spinner again because this runs as a posted UI-thread
				// callback.
				ListView listView = FindViewById<ListView>(Resource.Id.listView1);
				progress = FindViewById<ProgressBar>(Resource.Id.listProgress);

				if (listView != null && _articles != null)
				{
					// Fills the adapter only when its count differs from the article count. For
					// example, with 0 rows and 15 articles all 15 are added; with 15 rows and 15
					// articles nothing changes, so calling it again does not duplicate rows.
					if (_listAdapter.Count != _articles.Count)
					{
						Logger.WriteLineDebugging("GenFeedArticlesListPage2 - PopulateListView - Updating Required");
						foreach (RssItemRecord rssItem in _articles)
						{
							_listAdapter.Add(rssItem);
						}
						_listAdapter.NotifyDataSetChanged();

						listView.Visibility = ViewStates.Visible;
						progress.Visibility = ViewStates.Gone;

					}
					else
					{
						Logger.WriteLineDebugging("GenFeedArticlesListPage2 - PopulateListView - Updating NOT Required");
					}
				}

				if (_progressDlg != null)
				{
					_progressDlg.Dismiss();
					_progressDlg = null;
				}

			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
				// Hides the spinner even on failure, so the page does not spin forever.
				progress.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Hides only the spinner; the list stays hidden, so a failed load shows an empty area.
		/// </summary>
		private void PopulateListViewFail()
		{
			progress.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Get the layout id value for each row of the list.
		/// </summary>
		/// <returns></returns>
		protected virtual int GetRowLayoutId()
		{
				return Resource.Layout.genRssFeedList3;
		}

		/// <summary>
		/// This is the event handler when a row of the list has been clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs args)
		{
			try{
				// The clicked row's position is used as an index into _articles, which relies on
				// the adapter rows being in the same order as that list.
				object obj = _articles[args.Position];
				if (obj != null)
				{
					RssItemRecord itemRecord = (RssItemRecord)obj;
					this.HandleFeedArticleClicked(itemRecord, args);
				}
			}catch(Exception ex) {
				Logger.LogException(ex);
			}
		}

		/// <summary>
		/// This is the list event handling when a particular article/video is clicked on. Be default it shows more details on the article.
		/// Child classes may override this behavior.
		/// </summary>
		/// <param name="itemRecord"></param>
		/// <param name="args"></param>
		protected virtual void HandleFeedArticleClicked(RssItemRecord itemRecord, AdapterView.ItemClickEventArgs args)
		{
			if (itemRecord != null)
			{
				// Because the flag is set to false just above, the article gallery activity in the
				// else branch is the one that is started.
				bool bShowPagesAsGallery = false;
				if (bShowPagesAsGallery == true)
				{
					Intent intent = new Intent(Context, typeof(GenFeedArticleDetailsPageActivity));
					intent.PutExtra("Page_Id", _pageDef.ID);
					intent.PutExtra("Article_Index", args.Position);
					intent.PutExtra("Article_Id", itemRecord.Id);
					Context.StartActivity(intent);
				}
				else
				{
					// The gallery receives the page id, the tapped index and the category, which
					// it needs to locate and open the same article.
					Intent intent = new Intent(Context, typeof(ArticleDetailsPagesGalleryActivity));
					intent.PutExtra("FeedPage_Id", _pageDef.ID);

					intent.PutExtra("Article_Index", args.Position);
					intent.PutExtra("Categories", _pageDef.Category);
					Context.StartActivity(intent);
				}
			}
		}
	}
}
