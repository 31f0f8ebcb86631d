/*
 * Shows the selected embassy's pages as a list. When a row is tapped, it closes and passes that
 * page to OpenPageCallback. The constructor sets the title and layout and attaches the click
 * handler only once. DoOnCreateDialog must run before the list is used, because it fills _pages
 * and the adapter, and the click handler looks up _pages by row position.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;
using QuavoDex;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    /// <summary>
    /// The Pages dialog of the options menu: lists the selected embassy's pages and hands the
    /// picked one to OpenPageCallback.
    /// </summary>
    public class MkPagesDialog : Dialog
    {
        public Action<EmbassyPageRecord> OpenPageCallback { get; set; }

        private Activity _activity;
        /// <summary>
        /// Set in DoOnCreateDialog from SelectedEmbassyPages.Pages. Item clicks use the row
        /// position to index into it, so it must hold the same records, in the same order, as the
        /// adapter currently shown.
        /// </summary>
        private List<EmbassyPageRecord> _pages;

        public MkPagesDialog(Activity activity) : base(activity)
        {
            _activity = activity;
            SetTitle(activity.GetString(Resource.String.MenuText_Pages));
            SetContentView(Resource.Layout.PagesDialog);

            ListView listView = FindViewById<ListView>(Resource.Id.pagesDialogListView);
            // The handler is attached here rather than in DoOnCreateDialog, so showing the same
            // dialog again does not add a second handler that would open the page twice.
            listView.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(listView_ItemClick);
        }

        /// <summary>
        /// Rebuilds the list from the current pages; runs each time the dialog is shown.
        /// </summary>
        public void DoOnCreateDialog(Context context)
        {
            try
            {
                _pages = SelectedEmbassyPages.Pages;

                EmbassyPagesListViewAdapter adapter = new EmbassyPagesListViewAdapter(context, Resource.Layout.pages_dialog_list_item, _pages, _activity, Resource.Layout.pages_dialog_list_item);
                foreach (EmbassyPageRecord page in _pages)
                {
                    adapter.Add(page);
                }

                ListView listView = FindViewById<ListView>(Resource.Id.pagesDialogListView);
                listView.Adapter = adapter;
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so the dialog still shows, keeping whatever
                // adapter and _pages it had from the last successful call.
                Logger.LogException(ex);
            }
        }

        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs args)
        {
            try
            {
                EmbassyPageRecord page = _pages[args.Position];
                // The dialog is dismissed before the callback runs, so the page is opened with the
                // dialog already closed.
                Dismiss();

                // The callback is optional; with none set, a click only closes the dialog.
                if (OpenPageCallback != null)
                {
                    OpenPageCallback(page);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }
    }
}
