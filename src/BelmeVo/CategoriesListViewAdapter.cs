/*
 * Supplies the rows of a list of category strings. Each row comes from the HeadlineCategoryRow
 * layout, and its headline TextView shows the string at the requested position. GetView reads the
 * rows from the Items list, not from the base adapter's own collection, which the constructor
 * leaves empty.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using QuavoDex;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    internal class CategoriesListViewAdapter : ArrayAdapter<string>
    {
        private List<string> _items;
        public List<string> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        private Activity _callingActivity;

        public CategoriesListViewAdapter(Android.Content.Context context, int textValueResourceId, List<string> itemsIn, Activity activityIn)
            : base(context, textValueResourceId)
        {
            this._items = itemsIn;
            this._callingActivity = activityIn;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View v = convertView;
            try
            {
                // The list hands back a recycled row as convertView when it has one, so a layout
                // is inflated only when no recycled row is offered.
                if (v == null)
                {
                    LayoutInflater vi = (LayoutInflater)Context.GetSystemService("layout_inflater");
                    v = vi.Inflate(Resource.Layout.HeadlineCategoryRow, null);
                }

                var s = _items[position];
                // A null entry leaves the row's text untouched, so a recycled row keeps the text
                // of whatever item it showed before.
                if (s != null)
                {
                    TextView textView = v.FindViewById<TextView>(Resource.Id.textView_Headline);

                    textView.Text = s;
                }

                return v;
            }
            catch (Exception ex)
            {
                // Any failure, including a position past the end of Items, is logged and the row is
                // returned as filled so far.
                Logger.LogException(ex);
                return v;
            }
        }
    }
}
