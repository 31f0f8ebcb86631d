namespace BelmeVo
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;

	using Android.App;
	using Android.Content;
	using Android.OS;
	using Android.Preferences;
	using Android.Text;
	using Android.Text.Method;
	using Android.Views;
	using Android.Webkit;
	using Android.Widget;

	using Brirorex.Mobile.Framework;

	[Activity(Label = "@string/USEmbassyMediaKit", LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
	public class CategoriesListActivity : MediaKitMenuActivity
	{
		#region member variables

		/// <summary>
		/// Replaced as a whole on each load. The adapter's Items and the click positions both refer
		/// to this list.
		/// </summary>
		private List<string> _categories = new List<string>();
		private string _lastEmbassyId = string.Empty;
		private string _lastLanguageCode = string.Empty;

		/// <summary>
		/// The _list adapter
		/// </summary>
		private CategoriesListViewAdapter _listAdapter;

		/// <summary>
		/// Track that we are loading the ListView.
		/// </summary>
		private bool _loadingListView;

		private ProgressDialog _progressDlg;
		#endregion
		#region protected-methods
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
            SetContentView(Resource.Layout.PagesInCategoryPage); 

			SettingsAccessor.CurrentActivity = this;

            SetupHeaderFields();

            // The "ForceRefresh" extra makes the load skip the page cache.
            bool forceRefresh = false;
            string keyForceRefresh = "ForceRefresh";
            if (Intent.Extras != null && (Intent.Extras.ContainsKey(keyForceRefresh)))
            {
                forceRefresh = Intent.Extras.GetBoolean(keyForceRefresh);
            }

			try
			{
				// get the ListView widget
				ListView listView = FindViewById<ListView>(Resource.Id.pagesInCategoryListView);
				if (listView == null)
				{
					Logger.WriteLine("ERROR - The ListView was not found in SelectEmbassyActivity.PopuplateEmbassiesListVeiw()");
					return;
				}
				
				listView.TextFilterEnabled = true; // allow filtering on the list view

				// create the adapter for the ListView
				_listAdapter = new CategoriesListViewAdapter(this, Resource.Layout.CategoriesListRow, _categories, this);

				// setup the LisView
				listView.Adapter = _listAdapter;
				listView.ItemClick += new System.EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(listView_ItemClick);
                LoadListView(forceRefresh);
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);				
			}
		}

        protected override string GetPageSubtitle()
        {
            return "Select Category";
        }

		#endregion
		#region private-methods
		/// <summary>
		/// The guard flag stops overlapping loads. It is cleared once the list has been populated.
		/// </summary>
		private void LoadListView(bool forceRefresh)
		{
			try
			{
                // this should have been valid to get here...
                if (!QuavoDex.AppSelections.HasSelectedEmbassy)
                {
                    return;
                }

                // do not load the ListView More than once at the same time.
                if (_loadingListView)
				{
					return;
				}
				_loadingListView = true;

                // Old rows are cleared first so the new embassy's categories are not appended
                // after the previous ones.
                if (forceRefresh)
                {
                    ClearListView();
                }


				if (forceRefresh || !QuavoDex.SelectedEmbassyPages.HasPagesInCache)
				{
					Logger.WriteLineDebugging("CategoriesListActivity.LoadListView() - There are NOT pages in the cache.");
					
					// this will take a while, show the user
					_progressDlg = ProgressDialog.Show(this, "", this.GetString(Resource.String.progress_dialog_loading_list), true);

					// Since this process is a bit resource intensive, start a background thread to do the work
					// and notify us when it is done.
					// Wait for the data to come back on a background thread.
					ThreadPool.QueueUserWorkItem(new WaitCallback(DoLoadListView));

				}
				else
				{
					// worked, we have a lot of valved-pages in the cache, use it!
					Logger.WriteLineDebugging("CategoriesListActivity.LoadListView() - There are pages in the cache.");

					// On the cached path the list is filled synchronously on the UI thread,
					// without a dialog.
					_categories = QuavoDex.SelectedEmbassyPages.CategoryNames; 

					// cleanup the UI, we are done
					PopulateListView();

					// release the CPU time to the UI
					_loadingListView = false;
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
		}

        /// <summary>
        /// Load the ListView on the main UI thread. This task/procedure may take considerable time so
        /// it is run on a separate thread while the UI waits until the task is finished.
        /// </summary>
        /// <param name="state"></param>
		private void DoLoadListView(object state)
		{
			// Runs on a thread-pool thread, so it must not touch views. UI work is handed to
			// RunOnUiThread.
			try
			{
				SettingsAccessor.CurrentActivity = this;
				Logger.DebugLoggingOn = true;

				// retrieve embassy Pages from its URL or stored file on the local file storage
				QuavoDex.SelectedEmbassyPages.Reset();
                List<QuavoDex.EmbassyPageRecord> embassyPages = QuavoDex.SelectedEmbassyPages.Pages;

				// When nothing loads, _categories is left as it was and the list is still
				// repopulated from it.
				if (embassyPages == null || embassyPages.Count == 0)
				{
					Logger.WriteLineDebugging("Embassy pages did not load.");
				}
				else
				{
					Logger.WriteLineDebugging("Embassy pages were loaded successfully; count = " + embassyPages.Count);
					_categories = QuavoDex.SelectedEmbassyPages.CategoryNames;
				}

                // do on the main UI thread
                this.RunOnUiThread(new Action(PopulateListView));  
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
				this.RunOnUiThread(new Action(PopulateListView));
			}
		}

		private void PopulateListView()
		{
			try
			{
				ListView listView = FindViewById<ListView>(Resource.Id.pagesInCategoryListView);
				if (listView != null)
				{
                    // the items were previously cleared when the user selected a new language and embassy

                    // add header names (categories) one category at a time.
                    foreach (string category in _categories)
                    {
                        // Categories are added row by row, and Items is then pointed at the same
                        // list.
                        _listAdapter.Add(category);
                    }

					_listAdapter.Items = _categories;
					_listAdapter.NotifyDataSetChanged();

                    // Remembers which embassy and language were shown so OnResume can detect a
                    // change.
                    _lastEmbassyId = QuavoDex.AppSelections.SelectedEmbassyId;
                    _lastLanguageCode = QuavoDex.AppSelections.SelectedLanguageCode;

                    _loadingListView = false;
                }
				
				// dismiss the progress bar when the list view is update
				if(_progressDlg != null)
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

        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs args)
		{
			try
			{
				// Position indexes _categories, so that list must stay in the same order as the
				// adapter rows.
				object selectedObj = _categories[args.Position];
                if (selectedObj != null)
				{
					Logger.WriteLine("CategoriesListActivity.listView_ItemClick() - (string)selectedObj/CategoryName = " + (string)selectedObj);

					// view the pages of the selected category
					Intent pagesListIntent = new Intent(this, typeof(PagesInCategoryListActivity));				
					string categoryName = (string)selectedObj;
                    pagesListIntent.PutExtra("Category", categoryName);
					
					this.StartActivity(pagesListIntent);
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}
        #endregion

        protected override void OnResume()
        {
            base.OnResume();

            // Reloads only when the embassy or language has changed since the last populate.
            if (QuavoDex.AppSelections.SelectedEmbassyId != _lastEmbassyId ||
                QuavoDex.AppSelections.SelectedLanguageCode != _lastLanguageCode)
            {
                LoadListView(forceRefresh: true);
            }
        }

        private void ClearListView()
        {
            try
            {
                ListView listView = FindViewById<ListView>(Resource.Id.pagesInCategoryListView);
                if (listView != null)
                {
                    // Each current category is removed from the adapter before the list is
                    // replaced.
                    foreach (string category in _categories)
                    {
                        _listAdapter.Remove(category);
                    }

                    _categories = new List<string>();
                    _listAdapter.Items = _categories;
                    _listAdapter.NotifyDataSetChanged();
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }
    }
}
