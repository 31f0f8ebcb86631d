/*
 * Supplies the rows of a list of page records. Each row reuses the recycled view or inflates a new
 * one, then shows the record's title and the icon that its icon id maps to. Assigning a new list
 * through Items changes what later rows show, but the list view only redraws once it is notified.
 */
using System;
using System.Collections.Generic;
using Android.Widget;
using Android.Content;
using Android.Views;
using QuavoDex;


namespace BelmeVo {
	class PagesInCategoryListViewAdapter : ArrayAdapter<EmbassyPageRecord>
	{
		List<EmbassyPageRecord> _items;

		public List<EmbassyPageRecord> Items
	    {
		    get{ return _items; }
		    set{ _items = value;}
	    }

		public PagesInCategoryListViewAdapter(Context context, int textValueResourceId, List<EmbassyPageRecord> itemsIn) : base(context, textValueResourceId)
		{		
			// Items are kept in _items, not the base ArrayAdapter list; Count and GetView read only
			// _items.
			_items = itemsIn;
		}

		public override int Count
		{
			get
			{
				if (_items != null)
				{
					return _items.Count;
				}
				// A null list gives zero rows, so the list view asks GetView for no position.
				return 0;
			}
		}
		
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			try{
				if (view == null)
				{
					LayoutInflater vi = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
					view = vi.Inflate (Resource.Layout.PagesInCategoryPageEntry, null);
				}
				
				EmbassyPageRecord item = _items[position];
				
				// A null record leaves a reused view showing the title and icon of whatever row it
				// held before.
				if(item != null)
				{
					TextView tv = view.FindViewById<TextView>(Resource.Id.pagesInCategoryLabel);
					tv.Text = item.Title;
					ImageView im = view.FindViewById<ImageView>(Resource.Id.pagesInCategoryIcon);
					im.SetImageResource(PageIconResourcesMap.GetResourceIdForPageIcon(item.IconId));
				}
				
				return view;
			} catch (Exception ex){
				Brirorex.Mobile.Framework.Logger.LogException (ex);
				// On failure the row is returned as filled so far.
				return view;
			}
		}
	}
}
