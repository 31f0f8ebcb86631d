using System.Collections.Generic;

using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Views.Animations;
using Android.Support.V4.View;
using Brirorex.Mobile.Framework;


namespace BelmeVo
{
    public class FlickrSetDetailFragment : Android.Support.V4.App.Fragment
    {
        int _position;
        /// <summary>
        /// Static, so every instance shares the list passed to the most recent newInstance call. It
        /// is null in a process started again after being killed; the set is then read back from
        /// the cache by the Id in Arguments.
        /// </summary>
        static List<PhotoSetData> _items;
        
        public static FlickrSetDetailFragment newInstance(int position, List<PhotoSetData> items)
        {
            _items = items;
            FlickrSetDetailFragment f = new FlickrSetDetailFragment();

            // Supply index input as an argument.
            Bundle args = new Bundle();
            args.PutInt("position", position);
            args.PutString("photosetID", items[position].Id);
            f.Arguments = args;

            return f;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Without a position argument the first album is shown.
            if (Arguments.ContainsKey("position"))
                _position = (int)Arguments.Get("position");
            else _position = 0;
        }

        public override View OnCreateView(LayoutInflater p0, ViewGroup p1, Bundle p2)
        {
            // _position must index into _items; the log line and the page read the same entry.
            PhotoSetData item = _items != null ? _items[_position]
                : (PhotoSetData)new PersistentCache2().GetValueEvenIfExpired(AppConstants.MainesFlickrID + Arguments.GetString("photosetID"));
            Logger.WriteLineDebugging("item title: " + item.title);

            return new FlickrSetDetailPage(this.Activity, item);
        }
    }
}
