/*
 * Shows the pages of one category inside a FrameLayout. Initialize inflates the layout, sets the
 * heading, binds a PagesInCategoryListViewAdapter to _pages, puts the list behind a progress bar
 * and calls LoadListView(false). LoadListView reads Favorites from FavoritePagesAccessor and
 * cached pages directly. When a refresh is forced or the cache is empty, it instead queues the
 * object overload on the thread pool, which fetches the category's pages and posts
 * PopulateListView back to the UI thread. PopulateListView fills the adapter, shows the list and
 * hides the progress indicators. A row click opens PagesInCategoryGalleryActivity for the page at
 * that position.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System.Collections.Generic;
using System.Threading;
using QuavoDex;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{

    public class CategoryPage : FrameLayout
    {
        /// <summary>
        /// Created once in Initialize over the starting _pages list; PopulateListView later hands
        /// it each replacement list.
        /// </summary>
        private PagesInCategoryListViewAdapter _listAdapter;
        /// <summary>
        /// LoadListView replaces this list rather than changing it. listView_ItemClick indexes it
        /// by row position, so it must stay in the same order as the rows on screen.
        /// </summary>
        private List<EmbassyPageRecord> _pages = new List<EmbassyPageRecord>();
        /// <summary>
        /// Set once in Initialize. It is used as the key for GetPagesInCategory, the usage record,
        /// the "Favorites" test and the "Category" extra passed on a click.
        /// </summary>
        private string _categoryName = string.Empty;
        private ProgressBar progress;
        private ListView listView;
        /// <summary>
        /// PopulateListView dismisses and clears this when it is non-null.
        /// </summary>
        private ProgressDialog _progressDlg;

        public CategoryPage(Context context, string categoryName) : base(context)
        {
            Initialize(categoryName);
        }

        /// <summary>
        /// All setup runs inside one try; an exception is logged and the page stays as far as it
        /// was built.
        /// </summary>
        void Initialize(string categoryName)
        {
            try
            {
                LayoutInflater vi = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);

                // Passing this as the root attaches the inflated layout to this FrameLayout, so
                // the FindViewById calls below search it.
                vi.Inflate(Resource.Layout.pages_in_category, this);  // Set the content of this tab to look like the Pages In Category page.

                Logger.WriteLineDebugging("CategoryPage.Initialize()");

                // Get name of the category that was clicked on
                _categoryName = categoryName;

                // Show the selected category name at the top of the page.
                TextView categoryHeading = FindViewById<TextView>(Resource.Id.pages_in_category_header);
                if (categoryHeading != null)
                {
                    categoryHeading.Text = _categoryName;
                }

                listView = FindViewById<ListView>(Resource.Id.feed_list);
                // With no list view in the layout, the method returns before the adapter, the
                // progress bar and the loading are set up, so only the heading shows.
                if (listView == null)
                {
                    Logger.WriteLine("ERROR - The ListView was not found in CategoryPage.PopuplateEmbassiesListVeiw()");
                    return;
                }
                // The list stays hidden behind the progress bar until PopulateListView makes it
                // visible.
                listView.Visibility = ViewStates.Gone;
                listView.TextFilterEnabled = false;
                _listAdapter = new PagesInCategoryListViewAdapter(Context, Resource.Layout.embassy_pages_row, _pages);
                listView.Adapter = _listAdapter;
                listView.ItemClick += new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(listView_ItemClick);

                UsageTracking.AddUsage("ViewedCategoryPage", _categoryName);
                // The progress bar must be found before LoadListView, which switches its
                // visibility.
                progress = FindViewById<ProgressBar>(BelmeVo.Resource.Id.progress_bar);

                progress.Visibility = ViewStates.Visible;

                LoadListView(false);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }

        }

        /// <summary>
        /// Gets the latest data - either from the cache or by a fresh download.
        /// </summary>
        private void LoadListView(bool forceRefresh)
        {
            try
            {
                // Returning here leaves the progress bar visible and the list hidden.
                if (!(AppSelections.HasSelectedEmbassy))
                {
                    // If the user closed the app without first selecting an embassy then this page should have never become active.
                    // So, just return.  They will be forced to select the embassy when they return to the application.
                    return;
                }

                // The Favorites tab needs special handling
                if (_categoryName.Equals("Favorites"))
                {
                    _pages = FavoritePagesAccessor.GetPages();

                    this.PopulateListView();
                    return;
                }

                // Case 1 - User Forced Refresh
                if (forceRefresh || !SelectedEmbassyPages.HasPagesInCache)
                {
                    Logger.WriteLineDebugging("CategoryPage.LoadListView() - There are NOT pages in the cache.");
                    listView.Visibility = ViewStates.Gone;
                    progress.Visibility = ViewStates.Visible;
                    // WaitCallback takes an object argument, so this queues the
                    // LoadListView(object) overload, which runs off the UI thread.
                    ThreadPool.QueueUserWorkItem(LoadListView);
                }
                else  // Case 2 - Normal State
                {
                    Logger.WriteLineDebugging("CategoryPage.LoadListView() - There are pages in the cache.");
                    // Cache hit: the pages are read on the UI thread. The progress bar is shown
                    // here and hidden again at once by PopulateListView.
                    _pages = SelectedEmbassyPages.GetPagesInCategory(_categoryName);
                    listView.Visibility = ViewStates.Gone;
                    progress.Visibility = ViewStates.Visible;
                    PopulateListView();
                }
            }
            catch (Exception ex)
            {
                // Exceptions on this path go to the console, not to Logger.
                System.Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Runs on a pool thread. A null or empty result keeps the previous _pages, so the list
        /// shows whatever it held before (empty on first load).
        /// </summary>
        private void LoadListView(object state)
        {
            try
            {
                Logger.DebugLoggingOn = true;

                List<EmbassyPageRecord> pagesIn = SelectedEmbassyPages.GetPagesInCategory(_categoryName);

                if (pagesIn == null || pagesIn.Count == 0)
                {
                    Logger.WriteLineDebugging("Embassy pages did not load.");
                }
                else
                {
                    Logger.WriteLineDebugging("Embassy pages were loaded successfully; count = " + pagesIn.Count);
                    _pages = pagesIn;
                }

                ((Activity)Context).RunOnUiThread(this.PopulateListView);
            }
            catch (Exception e)
            {
                // Populating even after a failure makes sure the progress bar is taken down.
                Logger.LogException(e);
                ((Activity)Context).RunOnUiThread(this.PopulateListView);
            }
        }

        /// <summary>
        /// Appends every page to the adapter's base list too, but rows are counted from Items, so
        /// calling this twice with the same _pages adds no duplicate rows.
        /// </summary>
        private void PopulateListView()
        {
            // The views are looked up again on every call rather than relying on the fields set in
            // Initialize.
            listView = FindViewById<ListView>(Resource.Id.feed_list);
            progress = FindViewById<ProgressBar>(Resource.Id.progress_bar);
            try
            {
                if (listView != null)
                {
                    foreach (EmbassyPageRecord pageRec in _pages)
                    {
                        _listAdapter.Add(pageRec);
                    }
                    // Items is what the rows are built from; NotifyDataSetChanged makes the list
                    // redraw from it.
                    _listAdapter.Items = _pages;
                    _listAdapter.NotifyDataSetChanged();
                    listView.Visibility = ViewStates.Visible;
                }
                // The progress bar is hidden even when the list view was not found.
                progress.Visibility = ViewStates.Gone;
                if (_progressDlg != null)
                {
                    _progressDlg.Dismiss();
                    _progressDlg = null;
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                // On failure both views are reset so the spinner does not stay over a hidden list.
                progress.Visibility = ViewStates.Gone;
                listView.Visibility = ViewStates.Visible; ;
            }
        }

        private void listView_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs args)
        {
            try
            {
                // The position indexes _pages directly. Example: tapping the third row gives
                // position 2, which selects _pages[2].
                int itemIndex = args.Position;

                object obj = _pages[itemIndex];

                if (obj != null)
                {
                    Logger.WriteLine("listView ((EmbassyPageRecord)selectedObj).ID = " + ((EmbassyPageRecord)obj).ID);
                    Logger.WriteLine("listView ((EmbassyPageRecord)selectedObj).Title = " + ((EmbassyPageRecord)obj).Title);

                    EmbassyPageRecord embassyPageRecIn = (EmbassyPageRecord)obj;

                    // The gallery receives the page ID, its row index and the category name as
                    // extras.
                    Intent detailsIntent = new Intent(this.Context, typeof(PagesInCategoryGalleryActivity));
                    detailsIntent.PutExtra("Page_Id", embassyPageRecIn.ID);
                    detailsIntent.PutExtra("Page_Index", itemIndex);
                    detailsIntent.PutExtra("Category", this._categoryName);
                    this.Context.StartActivity(detailsIntent);
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }
    }
}
