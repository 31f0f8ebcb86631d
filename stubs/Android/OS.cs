// Stands in for Android.OS: Bundle, AsyncTask and Build.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.StandIn;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle() { }

        public void Clear() { values.Clear(); }
        public bool ContainsKey(string key) { return values.ContainsKey(key); }

        public Java.Lang.Object Get(string key)
        {
            object v;
            if (!values.TryGetValue(key, out v) || v == null) return null;
            return v as Java.Lang.Object ?? new Java.Lang.Object.Value(v);
        }

        T Read<T>(string key, T defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public bool GetBoolean(string key) { return Read(key, false); }
        public int GetInt(string key) { return Read(key, 0); }
        public int GetInt(string key, int defaultValue) { return Read(key, defaultValue); }
        public string GetString(string key) { return Read<string>(key, null); }
        public void PutInt(string key, int value) { values[key] = value; }
        public void PutString(string key, string value) { values[key] = value; }
        internal void PutBoolean(string key, bool value) { values[key] = value; }
    }

    public abstract class AsyncTask : Java.Lang.Object
    {
        public AsyncTask() { }

        public AsyncTask Execute(params Java.Lang.Object[] @params)
        {
            UiThread.BackgroundStarted();
            // Runs each task on the thread pool, so tasks may overlap, and a task can be executed
            // again. Android runs them one at a time on a serial executor and throws on a second
            // Execute. A DoInBackground exception here is only printed and skips OnPostExecute; on
            // Android it crashes the app.
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    Java.Lang.Object result = DoInBackground(@params);
                    UiThread.Post(() => OnPostExecute(result));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("AsyncTask.DoInBackground failed: " + ex);
                }
                finally
                {
                    UiThread.BackgroundFinished();
                }
            });
            return this;
        }

        protected abstract Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params);

        protected virtual void OnPostExecute(Java.Lang.Object result) { }
    }

    public enum BuildVersionCodes
    {
        IceCreamSandwichMr1 = 15,
    }

    public static class Build
    {
        public static readonly string Device = "standin";

        public static class VERSION
        {
            /// <summary>
            /// Fixed at 15 here; on Android it is the running device's API level.
            /// </summary>
            public static readonly BuildVersionCodes SdkInt = BuildVersionCodes.IceCreamSandwichMr1;
        }
    }
}
