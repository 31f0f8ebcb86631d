/*
 * Two activities display the articles of one embassy page's feed. Each reads "Page_Id" from its
 * intent, looks the page up and builds a FeedDefinition from it. It then hands that definition to
 * an RssFeedArticlesListViewController, along with callbacks to show and hide a progress dialog
 * and to populate the view, and calls RetrieveRecords. The populate callback LoadListView takes
 * the controller's Articles only while _items is empty, then posts PopulateListView to the UI
 * thread to fill the adapter and close the dialog. A click opens
 * GenFeedArticleDetailsPageActivity. FlickrGridListActivity uses a GridView;
 * GenFeedArticlesListActivity uses a ListView; FlickrFeedListActivity inherits the latter
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Brirorex.Mobile.Framework;
using QuavoDex;
using MediaKit;
using Android.Content.PM;
using BelmeVo;

namespace BelmeVo
{
    /// <summary>
    /// The Activity attribute registers this class as an Android activity with the given label.
    /// </summary>
    [Activity(Label = "US Embassy Media Kit - Flickr")]      
    public class FlickrGridListActivity : MediaKitMenuActivity
    {
        protected ImagesGridViewAdapter _listAdapter;
        private EmbassyPageRecord _pageDef;
        private FeedDefinition _feedDef;
        private RssFeedArticlesListViewController _listViewController;
        /// <summary>
        /// Starts empty and is later replaced by the controller's Articles; LoadListView only
        /// fetches while it is still empty.
        /// </summary>
        private List<RssItemRecord> _items = new List<RssItemRecord>();
        /// <summary>
        /// Set by the show handler and cleared by the hide handler or PopulateListView.
        /// </summary>
        private ProgressDialog _progressDlg;

        protected EmbassyPageRecord PageDef
        {
            get { return _pageDef; }
        }
        protected FeedDefinition FeedDef
        {
            get { return _feedDef; }
        }

		protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.images_grid_listview);

            // Set before the try, so it points at this activity even if the page lookup below
            // fails.
            SettingsAccessor.CurrentActivity = this;

            try
            {
                // If the intent carries no extras, Extras is null; the exception is caught and
                // logged, and the screen stays empty.
                String pageId = Intent.Extras.GetString("Page_Id");

                _pageDef = SelectedEmbassyPages.GetPageWithId(pageId);

                // The header is set up even when no page was found; GetPageSubtitle then falls
                // back to "Feed".
                this.SetupHeaderFields();

                if (_pageDef != null)
                {
                    GridView listView = FindViewById<GridView>(Resource.Id.feed_list);
                    if (listView == null)
                    {
                        Logger.WriteLine("ERROR - The ListView was not found in GenFeedArticlesListActivity.OnCreate()");
                        return;
                    }

                    // _items is passed now but replaced later when articles arrive, so
                    // PopulateListView also assigns Items.
                    _listAdapter = new ImagesGridViewAdapter(this, Resource.Layout.gen_feed_article_list_item, _items);
                    listView.Adapter = _listAdapter;
                    listView.ItemClick += new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(listView_ItemClick);

                    // The page is mapped into a feed definition. HideTitle is the inverse of
                    // ShowArticleTitle, and the feed type string is converted by
                    // EmbassyPageToFeedPageConversion.
                    _feedDef = new FeedDefinition
                    {
                        Title = this._pageDef.Title,
                        Url = this._pageDef.FeedUrl,
                        Group = this._pageDef.Category,
                        HideTitle = !this._pageDef.ShowArticleTitle,
                        Type = EmbassyPageToFeedPageConversion.GetFeedType(this._pageDef.FeedType)
                    };

                    _listViewController = new RssFeedArticlesListViewController(_feedDef);
                    // The callbacks are attached before RetrieveRecords so the controller can
                    // raise them while it retrieves.
                    _listViewController.HideProgressDialogEvent = new RssFeedArticlesListViewController.HideProgressDialogDelegate(Handle_HideProgressDialogEvent);
                    _listViewController.ShowProgressDialogEvent = new RssFeedArticlesListViewController.ShowProgressDialogDelegate(Handle_ShowProgressDialogEvent);

                    _listViewController.PopulateTableInView = new RssFeedArticlesListViewController.NoParamsFunction(this.LoadListView);
                    _listViewController.MinutesBetweenFeedDownloads = Settings.MinutesBetweenFeedDownloads;
                    // The controller calls back into LoadListView through PopulateTableInView.
                    // LoadListView posts its UI work with RunOnUiThread, so it works from any
                    // thread.
                    _listViewController.RetrieveRecords();
                
                }

            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        protected virtual int GetRowLayoutId()
        {
            return Resource.Layout.images_grid_listview;
        }

        /// <summary>
        /// Gives the header its subtitle: the page title, or "Feed" when the page lookup failed.
        /// </summary>
        protected override string GetPageSubtitle()
        {
            if (_pageDef != null)
                return _pageDef.Title;

            // Default value
            return "Feed";
        }

        /// <summary>
        /// Posted to the UI thread so the controller may raise it from any thread. The dialog has
        /// an empty title and spins without a fixed progress.
        /// </summary>
        void Handle_ShowProgressDialogEvent()
        {
            this.RunOnUiThread(() =>
            {
                string message = this.GetString(BelmeVo.Resource.String.loading) + "...";
                _progressDlg = ProgressDialog.Show(this, "", message, true);
            });
        }

        /// <summary>
        /// Dismisses and clears the dialog on the UI thread; does nothing when none is showing.
        /// </summary>
        void Handle_HideProgressDialogEvent()
        {
            this.RunOnUiThread(() =>
            {
                if (_progressDlg != null)
                {
                    _progressDlg.Dismiss();
                    _progressDlg = null;
                }
            });
        }

        /// <summary>
        /// A progress dialog still shown when the activity goes is dismissed with it (on the UI
        /// thread the hide runs at once), so its window does not leak.
        /// </summary>
        protected override void OnDestroy()
        {
            Handle_HideProgressDialogEvent();
            base.OnDestroy();
        }

        /// <summary>
        /// Only the first call that finds articles fills _items. Example: a first callback with 0
        /// articles logs, posts PopulateListView (which adds nothing and closes the dialog) and
        /// leaves _items empty. A later callback with 12 articles then sets _items and shows 12
        /// cells. Once _items is non-empty, further callbacks skip everything.
        /// </summary>
        private void LoadListView()
        {
            try
            {
                SettingsAccessor.CurrentActivity = this;
                Logger.DebugLoggingOn = true;

                if (_items == null || _items.Count == 0)
                {
                    List<RssItemRecord> articlesIn = _listViewController.Articles;

                    if (articlesIn == null || articlesIn.Count == 0)
                    {
                        Logger.WriteLineDebugging("Feed articles did not load.");
                    }
                    else
                    {
                        _items = articlesIn;
                    }

                    // Posted even when no articles arrived, so the progress dialog still gets
                    // dismissed.
                    this.RunOnUiThread(this.PopulateListView);
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        /// <summary>
        /// Runs on the UI thread. It adds each item to the base adapter, sets Items to the same
        /// list, refreshes the grid and closes any dialog.
        /// </summary>
        private void PopulateListView()
        {
            try
            {

                foreach (RssItemRecord itemRecord in _items)
                {
                    _listAdapter.Add(itemRecord);
                }


                _listAdapter.Items = _items;
                _listAdapter.NotifyDataSetChanged();
                if (_progressDlg != null)
                {
                    _progressDlg.Dismiss();
                    _progressDlg = null;
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        private void listView_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs args)
        {
            try
            {
                // The position indexes _items directly, so _items must be in the same order as the
                // adapter's cells.
                object obj = _items[args.Position];

                if (obj != null)
                {
                    RssItemRecord selectedItemRecord = (RssItemRecord)obj;
                    this.HandleFeedArticleClicked(selectedItemRecord, args);
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        /// <summary>
        /// Virtual so subclasses can change what a click does. _pageDef is set here, because the
        /// click handler is only attached when the page was found.
        /// </summary>
        protected virtual void HandleFeedArticleClicked(RssItemRecord itemRecord, Android.Widget.AdapterView.ItemClickEventArgs args)
        {

            if (itemRecord != null)
            {
                Intent detailsIntent = new Intent(this, typeof(GenFeedArticleDetailsPageActivity));
                // The details activity receives the page ID, the clicked position and the article
                // ID.
                detailsIntent.PutExtra("Page_Id", _pageDef.ID);
                detailsIntent.PutExtra("Article_Index", args.Position);
                detailsIntent.PutExtra("Article_Id", itemRecord.Id);
                this.StartActivity(detailsIntent);
            }
        }

    }

    /// <summary>
    /// The label comes from a string resource rather than a literal.
    /// </summary>
    [Activity(Label = "@string/USEmbassyMediaKit")]
    public class GenFeedArticlesListActivity : MediaKitMenuActivity
    {
        protected GenFeedArticlesListAdapter _listAdapter;
        private EmbassyPageRecord _pageDef;
        private FeedDefinition _feedDef;
        private RssFeedArticlesListViewController _listViewController;
        private List<RssItemRecord> _items = new List<RssItemRecord>();
        private ProgressDialog _progressDlg;

        protected EmbassyPageRecord PageDef
        {
            get { return _pageDef; }
        }
        protected FeedDefinition FeedDef
        {
            get { return _feedDef; }
        }

        /// <summary>
        /// Same flow as FlickrGridListActivity, but with a ListView, text filtering turned on and a
        /// row layout taken from GetRowLayoutId.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.gen_feed_article_list);

            SettingsAccessor.CurrentActivity = this;

            try
            {
                String pageId = Intent.Extras.GetString("Page_Id");

                _pageDef = SelectedEmbassyPages.GetPageWithId(pageId);

                this.SetupHeaderFields();

                if (_pageDef != null)
                {
                    ListView listView = FindViewById<ListView>(Resource.Id.feed_list);
                    if (listView == null)
                    {
                        Logger.WriteLine("ERROR - The ListView was not found in GenFeedArticlesListActivity.OnCreate()");
                        return;
                    }
                    listView.TextFilterEnabled = true;
                    // GetRowLayoutId is virtual, so a subclass can choose the row layout the
                    // adapter inflates.
                    _listAdapter = new GenFeedArticlesListAdapter(this, this.GetRowLayoutId(), _items);
                    listView.Adapter = _listAdapter;
                    listView.ItemClick += new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(listView_ItemClick);


                    _feedDef = new FeedDefinition
                    {
                        Title = this._pageDef.Title,
                        Url = this._pageDef.FeedUrl,
                        Group = this._pageDef.Category,
                        HideTitle = !this._pageDef.ShowArticleTitle,
                        Type = EmbassyPageToFeedPageConversion.GetFeedType(this._pageDef.FeedType)
                    };

                    _listViewController = new RssFeedArticlesListViewController(_feedDef);
                    _listViewController.HideProgressDialogEvent = new RssFeedArticlesListViewController.HideProgressDialogDelegate(Handle_HideProgressDialogEvent);
                    _listViewController.ShowProgressDialogEvent = new RssFeedArticlesListViewController.ShowProgressDialogDelegate(Handle_ShowProgressDialogEvent);

                    _listViewController.PopulateTableInView = new RssFeedArticlesListViewController.NoParamsFunction(this.LoadListView);
                    _listViewController.MinutesBetweenFeedDownloads = Settings.MinutesBetweenFeedDownloads;
                    _listViewController.RetrieveRecords();
                
                }

            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        /// <summary>
        /// Override to give the adapter a different row layout; the choice is read once, in
        /// OnCreate.
        /// </summary>
        protected virtual int GetRowLayoutId()
        {
            return Resource.Layout.gen_feed_article_list_item;
        }

        protected override string GetPageSubtitle()
        {
            if (_pageDef != null)
                return _pageDef.Title;

            // Default value
            return "Feed";
        }

        void Handle_ShowProgressDialogEvent()
        {
            this.RunOnUiThread(() =>
            {
                string message = this.GetString(BelmeVo.Resource.String.loading) + "...";
                _progressDlg = ProgressDialog.Show(this, "", message, true);
            });
        }

        void Handle_HideProgressDialogEvent()
        {
            this.RunOnUiThread(() =>
            {
                if (_progressDlg != null)
                {
                    _progressDlg.Dismiss();
                    _progressDlg = null;
                }
            });
        }

        // As in FlickrGridListActivity: a progress dialog still shown goes with the activity.
        protected override void OnDestroy()
        {
            Handle_HideProgressDialogEvent();
            base.OnDestroy();
        }

        /// <summary>
        /// Same one-time fill as in FlickrGridListActivity: articles are taken only while _items is
        /// empty, and PopulateListView is always posted so the dialog closes.
        /// </summary>
        private void LoadListView()
        {
            try
            {
                SettingsAccessor.CurrentActivity = this;
                Logger.DebugLoggingOn = true;

                if (_items == null || _items.Count == 0)
                {
                    List<RssItemRecord> articlesIn = _listViewController.Articles;

                    if (articlesIn == null || articlesIn.Count == 0)
                    {
                        Logger.WriteLineDebugging("Feed articles did not load.");
                    }
                    else
                    {
                        _items = articlesIn;
                    }

                    this.RunOnUiThread(this.PopulateListView);
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        private void PopulateListView()
        {
            try
            {
                // If the list view is missing, the adapter is left alone, but the progress dialog
                // is still dismissed.
                ListView listView = FindViewById<ListView>(Resource.Id.feed_list);
                if (listView != null)
                {
                    foreach (RssItemRecord itemRecord in _items)
                    {
                        _listAdapter.Add(itemRecord);
                    }
                    _listAdapter.Items = _items;
                    _listAdapter.NotifyDataSetChanged();
                }
                if (_progressDlg != null)
                {
                    _progressDlg.Dismiss();
                    _progressDlg = null;
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        private void listView_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs args)
        {

            try
            {
                // The position indexes _items, which must follow the adapter's row order.
                object obj = _items[args.Position];

                if (obj != null)
                {
                    RssItemRecord selectedItemRecord = (RssItemRecord)obj;
                    this.HandleFeedArticleClicked(selectedItemRecord, args);
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        protected virtual void HandleFeedArticleClicked(RssItemRecord itemRecord, Android.Widget.AdapterView.ItemClickEventArgs args)
        {

            if (itemRecord != null)
            {
                // The details activity receives the page ID, the clicked position and the article
                // ID.
                Intent detailsIntent = new Intent(this, typeof(GenFeedArticleDetailsPageActivity));
                detailsIntent.PutExtra("Page_Id", _pageDef.ID);
                detailsIntent.PutExtra("Article_Index", args.Position);
                detailsIntent.PutExtra("Article_Id", itemRecord.Id);
                this.StartActivity(detailsIntent);
            }
        }

    }

    /// <summary>
    /// With SingleTop launch mode, an intent for an instance already at the top of the task goes to
    /// that instance instead of creating a new one.
    /// </summary>
    [Activity(Label = "US Embassy Media Kit - Flickr", LaunchMode = LaunchMode.SingleTop)]
    public class FlickrFeedListActivity : GenFeedArticlesListActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }
    }
}
