// Stands in for Android.Content, Android.Content.PM and Android.Content.Res: contexts, intents, shared preferences, package info, assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.StandIn;
using Android.Views;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string ConnectivityService = "connectivity";

        public virtual Resources Resources { get { return Resources.Instance; } }
        public virtual Context ApplicationContext { get { return Application.Instance; } }
        public virtual AssetManager Assets { get { return AssetManager.Instance; } }
        public virtual PackageManager PackageManager { get { return PackageManager.Instance; } }
        public virtual string PackageName { get { return AppFiles.PackageName; } }

        /// <summary>
        /// The mode argument is ignored here: every name maps to one shared instance regardless of
        /// mode, unlike Android, which applies the mode when creating the file.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return SharedPreferences.Get(name);
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            if (name == LayoutInflaterService) return new LayoutInflater(this);
            if (name == ConnectivityService) return new Android.Net.ConnectivityManager();
            return null;
        }

        public virtual void StartActivity(Intent intent)
        {
            ActivityHost.StartActivity(this, intent, -1);
        }

        public string GetString(int resId)
        {
            return AppResources.GetString(resId);
        }
    }

    public class ContextWrapper : Context
    {
    }

    [Flags]
    public enum ActivityFlags
    {
        BroughtToFront = 0x400000,
        ClearTop = 0x4000000,
    }

    public enum FileCreationMode
    {
        Private = 0,
        Append = 0x8000,
    }

    public class DialogClickEventArgs : EventArgs
    {
        internal DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; private set; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";

        internal System.Type Component;
        internal ActivityFlags Flags;
        internal string MimeType;
        internal Intent Inner;
        Bundle _extras;

        public Intent(Context packageContext, System.Type type) { Component = type; }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        internal string Action;
        internal Android.Net.Uri Data;
        public Bundle Extras { get { return _extras; } }

        Bundle Ensure() { return _extras ?? (_extras = new Bundle()); }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.Inner = target;
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }
        const string ExtraTitle = "android.intent.extra.TITLE";

        public string GetStringExtra(string name) { return _extras == null ? null : _extras.GetString(name); }
        public int GetIntExtra(string name, int defaultValue) { return _extras == null ? defaultValue : _extras.GetInt(name, defaultValue); }
        public bool GetBooleanExtra(string name, bool defaultValue) { return _extras == null || !_extras.ContainsKey(name) ? defaultValue : _extras.GetBoolean(name); }
        public Intent PutExtra(string name, string value) { Ensure().PutString(name, value); return this; }
        public Intent PutExtra(string name, int value) { Ensure().PutInt(name, value); return this; }
        public Intent PutExtra(string name, bool value) { Ensure().PutBoolean(name, value); return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetType(string type) { MimeType = type; return this; }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        float GetFloat(string key, float defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        bool Commit();
    }

    // One file per name under the app's data folder, shared_prefs/<name>.xml, read once and written on Commit.
    class SharedPreferences : ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> all = new Dictionary<string, SharedPreferences>();
        readonly string path;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal static SharedPreferences Get(string name)
        {
            lock (all)
            {
                SharedPreferences p;
                if (!all.TryGetValue(name, out p)) all[name] = p = new SharedPreferences(name);
                return p;
            }
        }

        SharedPreferences(string name)
        {
            path = Path.Combine(AppFiles.DataFolder, "shared_prefs", name + ".xml");
            if (!File.Exists(path)) return;
            foreach (var e in XDocument.Load(path).Root.Elements())
            {
                string key = (string)e.Attribute("name"), v = (string)e.Attribute("value");
                switch (e.Name.LocalName)
                {
                    case "boolean": values[key] = bool.Parse(v); break;
                    case "int": values[key] = int.Parse(v); break;
                    case "long": values[key] = long.Parse(v); break;
                    case "float": values[key] = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); break;
                    default: values[key] = e.Value; break;
                }
            }
        }

        T Read<T>(string key, T defValue)
        {
            // A key stored with another type yields defValue in this stub; Android throws
            // ClassCastException instead. For example, GetInt on a key saved with PutString
            // returns defValue here.
            lock (values) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defValue; }
        }

        public string GetString(string key, string defValue) { return Read(key, defValue); }
        public bool GetBoolean(string key, bool defValue) { return Read(key, defValue); }
        public int GetInt(string key, int defValue) { return Read(key, defValue); }
        public long GetLong(string key, long defValue) { return Read(key, defValue); }
        public float GetFloat(string key, float defValue) { return Read(key, defValue); }
        public ISharedPreferencesEditor Edit() { return new Editor(this); }

        class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            public Editor(SharedPreferences prefs) { this.prefs = prefs; }
            ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutString(string key, string value) { return Put(key, value); }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) { return Put(key, value); }
            public ISharedPreferencesEditor PutInt(string key, int value) { return Put(key, value); }
            public ISharedPreferencesEditor PutLong(string key, long value) { return Put(key, value); }
            public ISharedPreferencesEditor PutFloat(string key, float value) { return Put(key, value); }

            /// <summary>
            /// Writes to disk at once and always returns true. A failed save throws instead of
            /// returning false as Android does.
            /// </summary>
            public bool Commit()
            {
                lock (prefs.values)
                {
                    foreach (var c in changes)
                    {
                        if (c.Value == null) prefs.values.Remove(c.Key); else prefs.values[c.Key] = c.Value;
                    }
                    var root = new XElement("map");
                    foreach (var v in prefs.values)
                    {
                        if (v.Value is string) root.Add(new XElement("string", new XAttribute("name", v.Key), v.Value));
                        else root.Add(new XElement(v.Value is bool ? "boolean" : v.Value is int ? "int" : v.Value is long ? "long" : "float",
                            new XAttribute("name", v.Key),
                            new XAttribute("value", Convert.ToString(v.Value, System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant())));
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(prefs.path));
                    new XDocument(root).Save(prefs.path);
                }
                return true;
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // Ignores both arguments and always describes this app, whereas Android throws
            // NameNotFoundException for a package that is not installed.
            return new PackageInfo { PackageName = AppFiles.PackageName, VersionName = AppFiles.VersionName };
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName;
        public string VersionName;
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();
    }

    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(AppFiles.AppFolder, "Assets", fileName));
        }
    }
}
