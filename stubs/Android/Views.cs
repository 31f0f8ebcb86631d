// Stands in for Android.Views: the view tree, the layout inflater, menus and gestures.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.StandIn;
using Android.Util;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        bool attached;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyle) : this(context) { }
        public View(IntPtr javaReference, JniHandleOwnership transfer) { }

        public Context Context { get; private set; }
        public int Id { get; set; }
        /// <summary>
        /// Only stored, so a Gone view still gets the layout pass; Android leaves Gone views out of
        /// layout.
        /// </summary>
        public ViewStates Visibility { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public event EventHandler Click;

        public void SetPadding(int left, int top, int right, int bottom) { }
        public void SetBackgroundResource(int resid) { }
        /// <summary>
        /// Keeps no listener, so OnTouch is never called; Android calls it for each touch event
        /// sent to the view.
        /// </summary>
        public void SetOnTouchListener(IOnTouchListener l) { }
        public void Invalidate() { }

        public bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public View FindViewById(int id) { return FindViewTraversal(id); }
        public T FindViewById<T>(int id) where T : View { return FindViewTraversal(id) as T; }

        internal virtual View FindViewTraversal(int id) { return id == Id ? this : null; }

        // Children shown under this view, in order (a view group's children, a pager's current page, a list's rows).
        internal virtual IEnumerable<View> ShownChildren { get { return Enumerable.Empty<View>(); } }

        public virtual void OnWindowFocusChanged(bool hasWindowFocus) { }
        protected virtual void OnWindowVisibilityChanged(ViewStates visibility) { }
        public virtual void ScrollBy(int x, int y) { }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }

        // Called by the host's layout pass; the first time a view is in a shown window it gets laid out and made visible.
        internal virtual void LayoutPass()
        {
            if (!attached)
            {
                attached = true;
                // Passes zero bounds, where Android passes the view's actual position within its
                // parent.
                OnLayout(true, 0, 0, 0, 0);
                OnWindowVisibilityChanged(ViewStates.Visible);
                OnWindowFocusChanged(true);
            }
            foreach (var child in ShownChildren.ToList()) child.LayoutPass();
        }

        internal void DispatchWindowVisibility(ViewStates visibility)
        {
            if (!attached) return;
            OnWindowVisibilityChanged(visibility);
            foreach (var child in ShownChildren.ToList()) child.DispatchWindowVisibility(visibility);
        }

        public interface IOnTouchListener : IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }
    }

    public abstract class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        public ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public void AddView(View child)
        {
            lock (Children) Children.Add(child);
        }

        public void RemoveAllViews()
        {
            lock (Children) Children.Clear();
        }

        internal override IEnumerable<View> ShownChildren
        {
            get { lock (Children) return Children.ToList(); }
        }

        internal override View FindViewTraversal(int id)
        {
            if (id == Id) return this;
            foreach (var child in ShownChildren)
            {
                var v = child.FindViewTraversal(id);
                if (v != null) return v;
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int FillParent = -1;

            /// <summary>
            /// Discards width and height; Android keeps them in the Width and Height fields.
            /// </summary>
            public LayoutParams(int width, int height) { }
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;

        internal LayoutInflater(Context context) { this.context = context; }

        public View Inflate(int resource, ViewGroup root)
        {
            return Layouts.Inflate(context, resource, root);
        }

    }

    public class MotionEvent : Java.Lang.Object
    {
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, int titleRes);
        IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title);
    }

    public static class IMenuExtensions
    {
        public static IMenuItem Add(this IMenu menu, int groupId, int itemId, int order, string title)
        {
            return menu.Add(groupId, itemId, order, new Android.Text.SpannableString(title));
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        IMenuItem SetIcon(int iconRes);
    }

    // The options menu the host builds for `menu`: items kept in the order Android shows them (by order, then as added).
    internal class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();

        public IMenuItem Add(int groupId, int itemId, int order, int titleRes)
        {
            return Add(groupId, itemId, order, new Android.Text.SpannableString(AppResources.GetString(titleRes)));
        }

        public IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title)
        {
            var item = new MenuItem { ItemId = itemId, Order = order, TitleFormatted = title };
            Items.Add(item);
            return item;
        }

        internal List<MenuItem> Shown { get { return Items.OrderBy(i => i.Order).ToList(); } }
    }

    internal class MenuItem : Java.Lang.Object, IMenuItem
    {
        public int ItemId { get; set; }
        public int Order;
        public Java.Lang.ICharSequence TitleFormatted { get; set; }
        /// <summary>
        /// Ignores iconRes and keeps no icon; Android sets the item's icon.
        /// </summary>
        public IMenuItem SetIcon(int iconRes) { return this; }
    }

    public class GestureDetector : Java.Lang.Object
    {
        public GestureDetector(IOnGestureListener listener) { }

        /// <summary>
        /// Always returns false and never calls the listener. Android's GestureDetector reads the
        /// motion events and calls OnFling, OnScroll and the other callbacks.
        /// </summary>
        public bool OnTouchEvent(MotionEvent e) { return false; }

        public interface IOnGestureListener : IJavaObject
        {
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public SimpleOnGestureListener() { }
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) { return false; }
            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) { return false; }
        }
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum WindowFeatures
    {
        NoTitle = 1,
    }
}
