// Stands in for Android.App: activities (driven by the host's back stack), the Activity attribute, dialogs and progress dialogs.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.StandIn;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public ActivityAttribute() { }

        public string Label { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    public class Application : ContextWrapper
    {
        internal static readonly Application Instance = new Application();

        public static Context Context { get { return Instance; } }
    }

    public class Activity : ContextWrapper
    {
        internal enum States { New, Resumed, Paused, Stopped, Destroyed }

        internal States State;
        internal View Content;
        internal bool Finishing;
        internal Activity Caller;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal readonly Dictionary<int, Dialog> ManagedDialogs = new Dictionary<int, Dialog>();

        public Activity() { }

        public Intent Intent { get; internal set; }

        public LayoutInflater LayoutInflater { get { return new LayoutInflater(this); } }

        public View FindViewById(int id) { return Content == null ? null : Content.FindViewById(id); }

        public T FindViewById<T>(int id) where T : View { return FindViewById(id) as T; }

        public void SetContentView(int layoutResID)
        {
            var frame = new FrameLayout(this);
            LayoutInflater.Inflate(layoutResID, frame);
            Content = frame;
        }

        /// <summary>
        /// Always returns true and changes nothing, whereas Android reports whether the feature was
        /// enabled.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) { return true; }

        public void RunOnUiThread(Action action) { UiThread.Run(action); }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            ActivityHost.StartActivity(this, intent, requestCode);
        }

        public void ShowDialog(int id)
        {
            Dialog dialog;
            if (!ManagedDialogs.TryGetValue(id, out dialog))
            {
                dialog = OnCreateDialog(id);
                if (dialog == null) return;
                ManagedDialogs[id] = dialog;
            }
            OnPrepareDialog(id, dialog);
            dialog.Show();
        }

        public void SetResult(Result resultCode) { ResultCode = resultCode; }

        public virtual void Finish() { ActivityHost.Finish(this); }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnBackPressed() { Finish(); }
        protected virtual Dialog OnCreateDialog(int id) { return null; }
        protected virtual void OnPrepareDialog(int id, Dialog dialog) { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) { return true; }
        public virtual bool OnMenuItemSelected(int featureId, IMenuItem item) { return false; }

        // The host drives the lifecycle through these.
        internal void PerformCreate() { OnCreate(null); State = States.Paused; }
        internal void PerformRestart() { OnRestart(); }
        internal void PerformResume() { OnResume(); State = States.Resumed; }
        internal void PerformPause() { OnPause(); State = States.Paused; }
        internal void PerformSaveInstanceState(Bundle outState) { OnSaveInstanceState(outState); }
        internal void PerformStop() { OnStop(); State = States.Stopped; }
        internal virtual void PerformDestroy() { OnDestroy(); State = States.Destroyed; }
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); }
    }

    public class Dialog : Java.Lang.Object
    {
        bool created;
        internal View Content;
        internal string Title;
        internal bool Cancelable = true;

        public Dialog(Context context) { Context = context; }

        public Context Context { get; private set; }

        public event EventHandler CancelEvent;

        public void Show()
        {
            if (!created)
            {
                created = true;
                OnCreate(null);
            }
            ActivityHost.ShowDialog(this);
        }

        public void Dismiss() { ActivityHost.DismissDialog(this); }

        internal void Cancel()
        {
            if (CancelEvent != null) CancelEvent(this, EventArgs.Empty);
            Dismiss();
        }

        public void SetTitle(string title) { Title = title; }

        public void SetCancelable(bool flag) { Cancelable = flag; }

        public void SetContentView(int layoutResID)
        {
            var frame = new FrameLayout(Context);
            new LayoutInflater(Context).Inflate(layoutResID, frame);
            Content = frame;
        }

        public View FindViewById(int id) { return Content == null ? null : Content.FindViewById(id); }

        public T FindViewById<T>(int id) where T : View { return FindViewById(id) as T; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
    }

    public class AlertDialog : Dialog
    {
        internal string Message;
        internal readonly List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>> Buttons = new List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

        protected AlertDialog(Context context) : base(context) { }

        public void SetMessage(string message) { Message = message; }

        // Button n of the device's `dialog n`: 0 is the positive button, 1 the negative one.
        internal void PerformButton(int n)
        {
            var button = Buttons[n];
            if (button.Value != null) button.Value(this, new DialogClickEventArgs(n == 0 ? -1 : -2));
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            string title, message;
            KeyValuePair<string, EventHandler<DialogClickEventArgs>>? positive, negative;

            public Builder(Context context) { this.context = context; }

            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                positive = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                negative = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context);
                dialog.Title = title;
                dialog.Message = message;
                if (positive != null) dialog.Buttons.Add(positive.Value);
                if (negative != null) dialog.Buttons.Add(negative.Value);
                return dialog;
            }
        }
    }

    public enum ProgressDialogStyle
    {
        Spinner = 0,
        Horizontal = 1,
    }

    public class ProgressDialog : AlertDialog
    {
        internal ProgressDialogStyle Style;

        public ProgressDialog(Context context) : base(context) { Max = 100; }

        public int Max { get; set; }
        public int Progress { get; set; }

        public void SetProgressStyle(ProgressDialogStyle style) { Style = style; }

        public static ProgressDialog Show(Context context, string title, string message)
        {
            // The indeterminate argument is never used in this stub, while Android applies it to
            // the dialog through setIndeterminate.
            return Show(context, title, message, false, false);
        }

        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
        {
            return Show(context, title, message, indeterminate, false);
        }

        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate, bool cancelable)
        {
            var dialog = new ProgressDialog(context);
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            dialog.SetCancelable(cancelable);
            dialog.Show();
            return dialog;
        }
    }
}
