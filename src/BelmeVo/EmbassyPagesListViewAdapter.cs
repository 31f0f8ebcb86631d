/*
 * Binds EmbassyPageRecord items to list rows, each showing the record's title and an icon that
 * PageIconResourcesMap picks from its IconId. Rows are read by position from the adapter's own
 * Items list, not from the base ArrayAdapter storage. The row layout is the one passed to the
 * five-argument constructor, or embassy_pages_row when no positive id was given.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using QuavoDex;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    class EmbassyPagesListViewAdapter : ArrayAdapter<EmbassyPageRecord>
    {
        /// <summary>
        /// -1 means no row layout was given; the four-argument constructor leaves it that way.
        /// </summary>
        private int _rowLayoutId = -1;
        private List<EmbassyPageRecord> _items;
        /// <summary>
        /// GetView reads rows from this list. After assigning a new list, call NotifyDataSetChanged
        /// so the view rebuilds.
        /// </summary>
        public List<EmbassyPageRecord> Items { get { return _items; } set { _items = value; } }
        private Activity _callingActivity;

        public EmbassyPagesListViewAdapter(Context context, int textValueResourceId, List<EmbassyPageRecord> itemsIn, Activity activityIn)
            : base(context, textValueResourceId)
        {
            _items = itemsIn;
            _callingActivity = activityIn;
        }

        public EmbassyPagesListViewAdapter(Context context, int textValueResourceId, List<EmbassyPageRecord> itemsIn, Activity activityIn, int rowLayoutIdIn)
            : base(context, textValueResourceId)
        {
            _items = itemsIn;
            _callingActivity = activityIn;
            _rowLayoutId = rowLayoutIdIn;
        }

        /// <summary>
        /// Example: a rowLayoutIdIn of 0 or -1 is not greater than 0, so embassy_pages_row is used.
        /// </summary>
        private int RowLayoutResourceId
        {
            get
            {
                if (_rowLayoutId > 0)
                {
                    return _rowLayoutId;
                }
                return Resource.Layout.embassy_pages_row;
            }
        }

        /// <summary>
        /// A recycled convertView is reused; only when none is given is a new row inflated, with no
        /// parent.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            try
            {
                if (view == null)
                {
                    LayoutInflater vi = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
                    view = vi.Inflate(RowLayoutResourceId, null);
                }

                // The position must lie within _items. An index out of range throws, and the catch
                // returns the row unfilled.
                EmbassyPageRecord pageObj = _items[position];
                // For a null entry a recycled row keeps the title and icon of whatever it showed
                // before.
                if (pageObj != null)
                {
                    TextView pageTitleTxtView = view.FindViewById<TextView>(Resource.Id.embassy_pages_row_title);
                    pageTitleTxtView.Text = pageObj.Title;

                    ImageView pageIconView = view.FindViewById<ImageView>(Resource.Id.embassy_page_icon);

                    pageIconView.SetImageResource(PageIconResourcesMap.GetResourceIdForPageIcon(pageObj.IconId));
                }

                return view;
            }
            catch (Exception e)
            {
                // On error the row is returned as filled so far.
                Logger.LogException(e);
                return view;
            }
        }
    }  // End of class
}
