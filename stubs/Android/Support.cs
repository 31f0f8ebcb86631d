// Stands in for the Android support library v4: fragments, FragmentActivity, the ViewPager and its adapters, LruCache.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        internal Android.Views.View View;

        public Fragment() { }

        public FragmentActivity Activity { get; internal set; }
        public Bundle Arguments { get; set; }
        public Resources Resources { get { return Resources.Instance; } }

        public void StartActivity(Intent intent) { Activity.StartActivity(intent); }

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }

        // Creates the fragment's view in the pager, the way the fragment manager adds it.
        internal void Attach(FragmentActivity activity, ViewGroup container)
        {
            Activity = activity;
            activity.Fragments.Add(this);
            // Passes Arguments as the saved state, where Android passes null on first creation. It
            // never calls OnAttach, OnActivityCreated, OnStart or OnResume.
            OnCreate(Arguments);
            View = OnCreateView(new LayoutInflater(activity), container, null);
        }

        internal void TearDown()
        {
            OnPause();
            OnStop();
            OnDestroyView();
            View = null;
            OnDestroy();
            OnDetach();
            Activity.Fragments.Remove(this);
        }
    }

    public class FragmentActivity : Android.App.Activity
    {
        internal readonly List<Fragment> Fragments = new List<Fragment>();
        FragmentManager manager;

        public FragmentActivity() { }

        public FragmentManager SupportFragmentManager { get { return manager ?? (manager = new FragmentManager(this)); } }

        internal override void PerformDestroy()
        {
            foreach (var f in Fragments.ToList()) f.TearDown();
            base.PerformDestroy();
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentActivity Activity;

        internal FragmentManager(FragmentActivity activity) { Activity = activity; }
    }

    public abstract class FragmentPagerAdapter : PagerAdapter
    {
        readonly FragmentManager fm;

        public FragmentPagerAdapter(FragmentManager fm) { this.fm = fm; }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // Always asks GetItem for a new fragment. Android's FragmentPagerAdapter first looks
            // for one it already added for this position and reattaches it.
            var f = GetItem(position);
            f.Attach(fm.Activity, container);
            return f;
        }

        /// <summary>
        /// Runs the full teardown down to OnDetach. Android's FragmentPagerAdapter only detaches
        /// the fragment, which tears down its view and keeps the instance.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            ((Fragment)@object).TearDown();
        }

        internal override Android.Views.View ViewOf(Java.Lang.Object @object) { return ((Fragment)@object).View; }
    }

    // Keeps its pages as FragmentPagerAdapter does: the stand-in saves no fragment state.
    public abstract class FragmentStatePagerAdapter : FragmentPagerAdapter
    {
        public FragmentStatePagerAdapter(FragmentManager fm) : base(fm) { }
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        internal readonly List<ViewPager> Observers = new List<ViewPager>();

        public abstract int Count { get; }

        public virtual int GetItemPosition(Java.Lang.Object @object) { return PositionUnchanged; }

        public void NotifyDataSetChanged()
        {
            foreach (var pager in Observers.ToList()) pager.DataSetChanged();
        }

        public abstract Java.Lang.Object InstantiateItem(ViewGroup container, int position);

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) { }

        internal abstract Android.Views.View ViewOf(Java.Lang.Object @object);
    }

    public class ViewPager : ViewGroup
    {
        PagerAdapter adapter;
        int current;
        // Pages created so far, by position; a page once created keeps its view.
        internal readonly SortedDictionary<int, Java.Lang.Object> Pages = new SortedDictionary<int, Java.Lang.Object>();

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public PagerAdapter Adapter
        {
            get { return adapter; }
            set
            {
                if (adapter != null)
                {
                    adapter.Observers.Remove(this);
                    foreach (var p in Pages.ToList()) adapter.DestroyItem(this, p.Key, p.Value);
                }
                Pages.Clear();
                current = 0;
                adapter = value;
                if (adapter != null) adapter.Observers.Add(this);
            }
        }

        public int CurrentItem
        {
            get { return current; }
            set { SetCurrentItem(value, true); }
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count <= 0) return;
            current = Math.Max(0, Math.Min(item, adapter.Count - 1));
            Populate();
        }

        internal int Count { get { return adapter == null ? 0 : adapter.Count; } }

        // Creates the current page when it is not there yet.
        internal void Populate()
        {
            if (adapter == null || adapter.Count <= 0) return;
            if (current >= adapter.Count) current = adapter.Count - 1;
            // Only the current page is ever created. Android's ViewPager also creates the
            // neighbouring pages within its offscreen limit, one on each side by default.
            if (!Pages.ContainsKey(current)) Pages[current] = adapter.InstantiateItem(this, current);
        }

        internal void DataSetChanged()
        {
            var moved = new SortedDictionary<int, Java.Lang.Object>();
            foreach (var p in Pages.ToList())
            {
                int position = adapter.GetItemPosition(p.Value);
                if (position == PagerAdapter.PositionUnchanged) position = p.Key;
                if (position == PagerAdapter.PositionNone || position >= adapter.Count || moved.ContainsKey(position))
                {
                    adapter.DestroyItem(this, p.Key, p.Value);
                }
                else
                {
                    moved[position] = p.Value;
                }
            }
            Pages.Clear();
            foreach (var p in moved) Pages[p.Key] = p.Value;
            if (current >= adapter.Count) current = Math.Max(0, adapter.Count - 1);
        }

        internal Android.Views.View CurrentView
        {
            get
            {
                Java.Lang.Object page;
                return adapter != null && Pages.TryGetValue(current, out page) ? adapter.ViewOf(page) : null;
            }
        }

        internal override IEnumerable<Android.Views.View> ShownChildren
        {
            get
            {
                var view = CurrentView;
                return view == null ? base.ShownChildren : base.ShownChildren.Concat(new[] { view });
            }
        }

        internal override Android.Views.View FindViewTraversal(int id)
        {
            var found = base.FindViewTraversal(id);
            if (found != null || adapter == null) return found;
            foreach (var page in Pages.Values.ToList())
            {
                var view = adapter.ViewOf(page);
                found = view == null ? null : view.FindViewTraversal(id);
                if (found != null) return found;
            }
            return null;
        }

        internal override void LayoutPass()
        {
            Populate();
            base.LayoutPass();
        }
    }
}

namespace Android.Support.V4.Util
{
    public class LruCache : Java.Lang.Object
    {
        readonly int maxSize;
        // Most recently used last; keys compare by value.
        readonly List<KeyValuePair<Java.Lang.Object, Java.Lang.Object>> entries = new List<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>();

        /// <summary>
        /// Accepts a zero or negative size, which then evicts every entry on Put. Android's
        /// LruCache throws IllegalArgumentException for maxSize &lt;= 0.
        /// </summary>
        public LruCache(int maxSize) { this.maxSize = maxSize; }

        public Java.Lang.Object Get(Java.Lang.Object key)
        {
            lock (entries)
            {
                int i = entries.FindIndex(e => e.Key.Equals(key));
                if (i < 0) return null;
                var entry = entries[i];
                entries.RemoveAt(i);
                entries.Add(entry);
                return entry.Value;
            }
        }

        public Java.Lang.Object Put(Java.Lang.Object key, Java.Lang.Object value)
        {
            lock (entries)
            {
                int i = entries.FindIndex(e => e.Key.Equals(key));
                Java.Lang.Object previous = null;
                if (i >= 0)
                {
                    previous = entries[i].Value;
                    entries.RemoveAt(i);
                }
                entries.Add(new KeyValuePair<Java.Lang.Object, Java.Lang.Object>(key, value));
                while (entries.Count > maxSize) entries.RemoveAt(0);
                return previous;
            }
        }
    }
}
