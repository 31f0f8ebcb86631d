/*
 * List adapter for RSS items that keeps its own item list instead of using the base ArrayAdapter's
 * storage. Count and GetView both read that list. An owner may set OnGetViewForRow to build every
 * row itself; otherwise GetView inflates the row layout given at construction and fills in the
 * title and date.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Web;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics.Drawables;

using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    public class GenFeedArticlesListAdapter : ArrayAdapter<RssItemRecord>
    {

        #region ctor

        /// <summary>
        /// Held by reference, so the owner's later changes to this list show up the next time the
        /// list view redraws.
        /// </summary>
        private List<RssItemRecord> _items;
        public delegate View GetViewForRowDelegate(int position, View convertView, ViewGroup parent);
        /// <summary>
        /// When set, GetView returns whatever this returns, including null, and the built-in
        /// fallback is skipped.
        /// </summary>
        public GetViewForRowDelegate OnGetViewForRow;

        /**************************************************************/
        public GenFeedArticlesListAdapter(Context context, int textValueResourceId, List<RssItemRecord> itemsIn) : base (context, textValueResourceId)
        {
            // The base adapter is given no items, so the Count override below is what makes
            // itemsIn's length the row count.
            _items = itemsIn;
            // Kept for the fallback row inflation in GetView.
            _rowResourceId = textValueResourceId;
        }

        /**************************************************************/
        public List<RssItemRecord> Items
        {
            get { return _items; }
            // The setter only swaps the reference; no change notification is raised here.
            set { _items = value; }
        }

        /**************************************************************/
        public override int Count
        {
            get
            {
                if (_items != null)
                {
                    return _items.Count;
                }
                // A null list reads as empty, so the view shows no rows instead of failing.
                return 0;
            }
        }
        #endregion

        /**************************************************************/
        private int _rowResourceId = -1;
        /**************************************************************/
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The OnGetViewForRow delegate is optional, it allows the owner to take over the
            // generation of the row for each row.
            if (this.OnGetViewForRow != null)
            {
                return OnGetViewForRow(position, convertView, parent);
            }

            // The below is a generic fallback handled here if the parent forgot to
            // define the method above the OnGetViewRow
            // Or if this class (the parent) is used non-customized. 
            View v = convertView;
            try
            {
                if (v == null)
                {
                    LayoutInflater vi = (LayoutInflater)base.Context.GetSystemService(Context.LayoutInflaterService);
                    // Inflated without a parent view; a recycled convertView skips this step.
                    v = vi.Inflate(_rowResourceId, null);
                }

                RssItemRecord rssItem = _items[position];
                if (rssItem != null)
                {
                    TextView titleTextView = v.FindViewById<TextView>(Resource.Id.articleTitle);
                    // These views are not null-checked, so a layout without articleTitle or
                    // articlePubDate throws and the catch below returns the row unfilled.
                    titleTextView.Text = rssItem.TitleFiltered;

                    TextView pubDateTextView = v.FindViewById<TextView>(Resource.Id.articlePubDate);
                    pubDateTextView.Text = rssItem.PubDateTimeFormatted;

                }

                return v;
            }
            catch (Exception ex)
            {
                // Errors are logged and the row is still returned; it is null only if there was no
                // convertView and inflation itself failed.
                Logger.LogException(ex);
                return v;
            }
        }
    }
}
