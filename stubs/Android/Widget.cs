// Stands in for Android.Widget: text, image and layout views, lists and grids with their adapters, toasts.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.StandIn;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        IListAdapter adapter;
        internal List<View> Rows = new List<View>();
        internal bool Dirty;

        public AdapterView(Context context) : base(context) { }
        public AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public IListAdapter Adapter
        {
            get { return adapter; }
            set
            {
                var old = adapter as BaseAdapter;
                if (old != null) old.Observers.Remove(this);
                adapter = value;
                var now = adapter as BaseAdapter;
                if (now != null) now.Observers.Add(this);
                Rows = new List<View>();
                Dirty = true;
            }
        }

        // Builds the rows through the adapter's GetView when the data changed since the last build.
        internal void EnsureRows()
        {
            if (!Dirty) return;
            Dirty = false;
            var rows = new List<View>();
            int count = adapter == null ? 0 : adapter.Count;
            for (int i = 0; i < count; i++)
            {
                // Builds a view for every item at once and offers each row the view it had at the
                // same position. Android's lists create views only for visible rows and pass a
                // recycled view that may come from any position.
                rows.Add(adapter.GetView(i, i < Rows.Count ? Rows[i] : null, this));
            }
            Rows = rows;
        }

        internal override IEnumerable<View> ShownChildren
        {
            get { return base.ShownChildren.Concat(Rows.Where(r => r != null)); }
        }

        internal override void LayoutPass()
        {
            EnsureRows();
            base.LayoutPass();
        }

        internal void PerformItemClick(int position)
        {
            if (ItemClick != null)
            {
                // Passes the position as the id. Android takes the id from the adapter's
                // GetItemId.
                ItemClick(this, new ItemClickEventArgs(this, position < Rows.Count ? Rows[position] : null, position, position));
            }
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent; View = view; Position = position; Id = id;
            }

            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }
    }

    public abstract class AbsListView : AdapterView
    {
        public AbsListView(Context context) : base(context) { }
        public AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AbsListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public bool TextFilterEnabled { get; set; }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }
        public ListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public GridView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }
        public GridView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public interface IListAdapter : IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public class Gallery : ViewGroup
    {
        public Gallery(Context context) : base(context) { }
        public Gallery(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// Always returns false, where Android's Gallery starts a fling scroll and returns true.
        /// </summary>
        public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) { return false; }
        public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) { return false; }
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        internal readonly List<AdapterView> Observers = new List<AdapterView>();

        public BaseAdapter() { }

        public virtual void NotifyDataSetChanged()
        {
            foreach (var v in Observers) v.Dirty = true;
        }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public class ArrayAdapter : BaseAdapter
    {
        // One list for Add(T) and Add(Object); wrapped strings and ints are kept unwrapped.
        internal readonly List<object> Items = new List<object>();
        readonly int resource;

        public ArrayAdapter(Context context, int textViewResourceId)
        {
            Context = context;
            resource = textViewResourceId;
        }

        public Context Context { get; private set; }

        public override int Count { get { lock (Items) return Items.Count; } }

        static object Unwrap(object item)
        {
            var v = item as Java.Lang.Object.Value;
            return v != null ? v.Boxed : item;
        }

        /// <summary>
        /// Does not mark observing lists for a rebuild, so NotifyDataSetChanged must follow.
        /// Android's ArrayAdapter notifies on Add and Remove by default.
        /// </summary>
        public void Add(Java.Lang.Object @object) { lock (Items) Items.Add(Unwrap(@object)); }

        public void Remove(Java.Lang.Object @object)
        {
            object key = Unwrap(@object);
            lock (Items)
            {
                int i = Items.FindIndex(x => Equals(x, key));
                if (i >= 0) Items.RemoveAt(i);
            }
        }

        internal object RawItem(int position) { lock (Items) return Items[position]; }

        public override Java.Lang.Object GetItem(int position)
        {
            object item = RawItem(position);
            return item == null ? null : item as Java.Lang.Object ?? new Java.Lang.Object.Value(item);
        }

        public override long GetItemId(int position) { return position; }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView ?? new LayoutInflater(Context).Inflate(resource, null);
            // When the inflated view is not itself a TextView, the stub falls back to
            // Layouts.FirstOf instead of failing. Android's ArrayAdapter, given only a layout,
            // throws IllegalStateException.
            var text = view as TextView ?? Layouts.FirstOf<TextView>(view);
            if (text != null) text.Text = Convert.ToString(RawItem(position));
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId) : base(context, textViewResourceId) { }

        public void Add(T @object) { lock (Items) Items.Add(@object); }

        public new T GetItem(int position) { return (T)RawItem(position); }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Text { get; set; }

        public void SetTextColor(Color color) { }
        public void SetTextSize(ComplexUnitType unit, float size) { }
        public void SetWidth(int pixels) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Drawable Drawable { get; private set; }

        // What the image shows, as the device prints it: a bitmap's file name or a drawable's resource name.
        internal string Shown;

        public void SetImageBitmap(Bitmap bm) { Drawable = bm == null ? null : new BitmapDrawable(null, bm); Shown = bm == null ? null : bm.ToString(); }

        public void SetImageDrawable(Drawable drawable) { Drawable = drawable; Shown = drawable == null ? null : drawable.ToString(); }

        /// <summary>
        /// Leaves Drawable null. On Android, SetImageResource loads the resource, so Drawable
        /// returns that drawable.
        /// </summary>
        public void SetImageResource(int resId) { Drawable = null; Shown = AppResources.DrawableName(resId); }

        public void SetScaleType(ScaleType scaleType) { }

        public sealed class ScaleType : Java.Lang.Object
        {
            ScaleType() { }
            public static readonly ScaleType CenterCrop = new ScaleType();
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Orientation Orientation { get; set; }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        protected override void OnLayout(bool changed, int l, int t, int r, int b) { }
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        /// <summary>
        /// Ignores context and duration. On Android the duration sets how long a shown toast stays
        /// on screen.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(text); }

        public void Show() { ActivityHost.AddToast(text); }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }
}
