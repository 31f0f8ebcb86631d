/*
 * Lists the pages of one category of the selected embassy. The category name comes from the
 * starting intent's Category extra and also serves as the header subtitle. OnCreate binds an
 * adapter to the list view and calls the boolean LoadListView. That call either reads the category
 * from the page cache at once, or shows a progress dialog and loads on a thread-pool thread. In
 * both cases PopulateListView runs on the UI thread, fills the adapter from _pages and dismisses
 * any progress dialog. Tapping a row opens the activity type mapped for that page, passing its
 * Page_Id.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using QuavoDex;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    [Activity(Label = "@string/USEmbassyMediaKit")]
    public class PagesInCategoryListActivity : MediaKitMenuActivity
    {
        /// <summary>
        /// The loaders replace this list rather than changing it, and item clicks index into
        /// whatever list it holds at that moment.
        /// </summary>
        private List<EmbassyPageRecord> _pages = new List<EmbassyPageRecord>();

        string       _categoryName = string.Empty;

        /// <summary>
        /// This is set only while a background load runs; PopulateListView dismisses the dialog and
        /// clears the field.
        /// </summary>
        ProgressDialog _progressDlg;

        private PagesInCategoryListViewAdapter _listAdapter;

        //----------------------------------------------------------------------------------
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The name must be read before SetupHeaderFields, which shows it through
            // GetPageSubtitle.
            _categoryName = this.Intent.Extras.GetString("Category");

            // The layout must be set before SetupHeaderFields and FindViewById can find any views.
            SetContentView(Resource.Layout.pages_in_category_list);

            try
            {
                SetupHeaderFields();                    

                ListView listView = FindViewById<ListView>(Resource.Id.pagesInCategoryListView);
                if (listView == null)
                {
                    Logger.WriteLine("ERROR - The ListView was not found in SelectEmbassyActivity.PopuplateEmbassiesListVeiw()");
                    return;
                }

                listView.TextFilterEnabled = false;

                // The adapter keeps this initial empty list; PopulateListView later adds items
                // and swaps in the loaded list.
                _listAdapter = new PagesInCategoryListViewAdapter(this, Resource.Layout.embassies_list_item, _pages);
                listView.Adapter = _listAdapter;
                listView.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(listView_ItemClick);       

                // Passing false reuses the cache whenever it already holds pages.
                LoadListView(false);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }


        //----------------------------------------------------------------------------------
        protected override string GetPageSubtitle()
        {
            return _categoryName;
        }

        private void LoadListView( bool forceRefresh )
        {
            try
            {

                // With no selected embassy nothing loads and the list stays empty.
                if (!AppSelections.HasSelectedEmbassy)
                    return;

                // A forced refresh or an empty page cache moves the load to a thread-pool thread,
                // behind an indeterminate progress dialog. The object overload is the callback for
                // that thread.
                if (forceRefresh || !SelectedEmbassyPages.HasPagesInCache)                                        
                {
                    Logger.WriteLineDebugging("PagesInCategoryListActivity.LoadListView() - There are NOT pages in the cache.");
                    _progressDlg = ProgressDialog.Show(this, "", GetString(Resource.String.PleaseWaitForDataToLoad), true);
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(LoadListView));
                }
                else
                {
                    Logger.WriteLineDebugging("PagesInCategoryListActivity.LoadListView() - There are pages in the cache.");

                    // Just get them directly from the cache
                    this._pages = SelectedEmbassyPages.GetPagesInCategory(this._categoryName);

                    // This branch is already on the UI thread, so PopulateListView is called
                    // directly.
                    PopulateListView();
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread. It only fetches data and hands all view work back through
        /// RunOnUiThread.
        /// </summary>
        private void LoadListView(object state)
        {
            try
            {
                SettingsAccessor.CurrentActivity = this;
                Logger.DebugLoggingOn = true;

                List<EmbassyPageRecord> pages = null;

                pages = SelectedEmbassyPages.GetPagesInCategory(this._categoryName);

                // A null or empty result keeps the previous _pages. PopulateListView still runs,
                // so the progress dialog is dismissed.
                if ((pages == null) || (pages.Count == 0))
                {
                    Logger.WriteLineDebugging("Embassy pages did not load.");
                }
                else
                {
                    Logger.WriteLineDebugging("Embassy pages were loaded successfully; count = " + pages.Count.ToString());
                    this._pages = pages;
                }

                RunOnUiThread(PopulateListView);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }
        //----------------------------------------------------------------------------------
        private void PopulateListView()
        {
            try
            {

                ListView listView = FindViewById<ListView>(Resource.Id.pagesInCategoryListView);
                // Without the list view the adapter is left alone, but the progress dialog is
                // still dismissed below.
                if (listView != null)
                {
                    foreach (EmbassyPageRecord record in _pages)
                    {
                        _listAdapter.Add(record);
                    }

                    _listAdapter.Items = _pages;
                    _listAdapter.NotifyDataSetChanged();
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
       
        //----------------------------------------------------------------------------------
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs args)
        {
            try
            {

            // args.Position indexes _pages, so _pages has to match the adapter's rows.
            object selectedObj = _pages[args.Position];
                if (selectedObj != null)
                {
                    Logger.WriteLine("listView ((EmbassyPageRecord)selectedObj).ID = " + ((EmbassyPageRecord)selectedObj).ID);
                    Logger.WriteLine("listView ((EmbassyPageRecord)selectedObj).Title = " + ((EmbassyPageRecord)selectedObj).Title);

                    EmbassyPageRecord record = (EmbassyPageRecord)selectedObj;
                    // EmbassyPageActivityTypeMap chooses the target activity from the page record;
                    // only the page ID goes in the intent.
                    Type type = EmbassyPageActivityTypeMap.GetPageActivityType(record);

                Intent detailPageIntent = new Intent(this, type);
                detailPageIntent.PutExtra("Page_Id", record.ID);
                    this.StartActivity(detailPageIntent);
                }
            }
            catch(Exception ex)
            {
                Logger.LogException(ex);
            }

        }


    }
}
