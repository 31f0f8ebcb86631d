// Stands in for the phone's Android runtime: the app's files and resources, layout inflation, the UI thread and the activity back stack.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.StandIn
{
    // The app's assembly and the files shipped beside it (BelmeVo/Resources, BelmeVo/Assets, BelmeVo/Properties).
    internal static class AppFiles
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static Assembly app;
        static XElement manifest;

        internal static Assembly App
        {
            get
            {
                if (app == null)
                {
                    app = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetType("BelmeVo.Resource") != null)
                        ?? Assembly.Load("BelmeVo");
                }
                return app;
            }
        }

        internal static string AppFolder { get { return Path.Combine(Path.GetDirectoryName(App.Location), "BelmeVo"); } }

        internal static string DataFolder { get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal); } }

        static XElement Manifest
        {
            get { return manifest ?? (manifest = XDocument.Load(Path.Combine(AppFolder, "Properties", "AndroidManifest.xml")).Root); }
        }

        internal static string PackageName { get { return (string)Manifest.Attribute("package"); } }

        internal static string VersionName { get { return (string)Manifest.Attribute(android + "versionName"); } }
    }

    // Resource ids by name, read by reflection from the app's BelmeVo.Resource, and the strings of Strings.xml.
    internal static class AppResources
    {
        static Dictionary<string, Dictionary<int, string>> names;
        static Dictionary<string, string> strings;

        static Dictionary<int, string> Names(string kind)
        {
            lock (typeof(AppResources))
            {
                if (names == null)
                {
                    names = new Dictionary<string, Dictionary<int, string>>();
                    var resource = AppFiles.App.GetType("BelmeVo.Resource");
                    foreach (var nested in resource.GetNestedTypes())
                    {
                        var map = new Dictionary<int, string>();
                        foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                        {
                            map[(int)f.GetValue(null)] = f.Name;
                        }
                        names[nested.Name] = map;
                    }
                }
                Dictionary<int, string> found;
                return names.TryGetValue(kind, out found) ? found : new Dictionary<int, string>();
            }
        }

        static string Name(string kind, int id)
        {
            string name;
            return Names(kind).TryGetValue(id, out name) ? name : null;
        }

        internal static string IdName(int id) { return Name("Id", id); }

        internal static string DrawableName(int id) { return Name("Drawable", id) ?? ("drawable " + id); }

        internal static string LayoutName(int id) { return Name("Layout", id); }

        internal static int IdByName(string name)
        {
            var map = Names("Id");
            var exact = map.Where(p => p.Value == name).Select(p => (int?)p.Key).FirstOrDefault();
            return exact ?? map.Where(p => string.Equals(p.Value, name, StringComparison.OrdinalIgnoreCase)).Select(p => (int?)p.Key).FirstOrDefault() ?? 0;
        }

        internal static string StringByName(string name)
        {
            lock (typeof(AppResources))
            {
                if (strings == null)
                {
                    strings = new Dictionary<string, string>();
                    var file = Path.Combine(AppFiles.AppFolder, "Resources", "values", "Strings.xml");
                    if (File.Exists(file))
                    {
                        foreach (var e in XDocument.Load(file).Root.Elements("string")) strings[(string)e.Attribute("name")] = Unescape(e.Value);
                    }
                }
                string value;
                if (strings.TryGetValue(name, out value)) return value;
                var other = strings.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
                return other != null ? strings[other] : null;
            }
        }

        static string Unescape(string s)
        {
            s = s.Trim();
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
            return s.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");
        }

        /// <summary>
        /// An id with no string resource is reported and gives its resource name, or an empty
        /// string when even the name is unknown, whereas Android's Resources.GetString throws
        /// Resources.NotFoundException.
        /// </summary>
        internal static string GetString(int id)
        {
            string name = Name("String", id);
            string value = name == null ? null : StringByName(name);
            if (value == null) ActivityHost.Report("error: no string resource " + (name ?? id.ToString()));
            return value ?? name ?? "";
        }

        // An attribute value: "@string/name" read from Strings.xml, anything else as written.
        internal static string Text(string value)
        {
            if (value != null && value.StartsWith("@string/")) return StringByName(value.Substring(8)) ?? value;
            return value;
        }
    }

    // The layout XML attributes a view was built from.
    internal class XmlAttributes : IAttributeSet
    {
        internal readonly XElement Element;
        internal XmlAttributes(XElement element) { Element = element; }
    }

    // Builds views from the app's layout XML: element name = view class, android:id, android:text, android:visibility, android:src.
    internal static class Layouts
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static View Inflate(Context context, int layoutId, ViewGroup root)
        {
            string name = AppResources.LayoutName(layoutId);
            if (name == null) throw new InvalidOperationException("No layout resource " + layoutId);
            return Inflate(context, name, root);
        }

        static View Inflate(Context context, string name, ViewGroup root)
        {
            var folder = Path.Combine(AppFiles.AppFolder, "Resources", "layout");
            var file = Directory.Exists(folder)
                ? Directory.GetFiles(folder, "*.xml").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                : null;
            if (file == null) throw new FileNotFoundException("No layout file for " + name + " in " + folder);
            var top = XDocument.Load(file).Root;
            if (top.Name.LocalName == "merge")
            {
                foreach (var child in top.Elements()) root.AddView(Build(context, child));
                return root;
            }
            var view = Build(context, top);
            if (root == null) return view;
            root.AddView(view);
            return root;
        }

        static View Build(Context context, XElement e)
        {
            string name = e.Name.LocalName;
            if (name == "include")
            {
                // The include's id and visibility are applied to the included root, as on Android,
                // but so are its text and src, which Android ignores on an include tag.
                var included = Inflate(context, ((string)e.Attribute("layout")).Replace("@layout/", ""), null);
                ApplyAttributes(included, e);
                return included;
            }
            if (name == "view") name = (string)e.Attribute("class");
            var type = Resolve(name);
            var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            var view = ctor != null
                ? (View)ctor.Invoke(new object[] { context, new XmlAttributes(e) })
                : (View)Activator.CreateInstance(type, context);
            ApplyAttributes(view, e);
            var group = view as ViewGroup;
            if (group != null)
            {
                foreach (var child in e.Elements()) group.AddView(Build(context, child));
            }
            return view;
        }

        /// <summary>
        /// Only id, text, visibility and src are applied to the view, whereas Android passes every
        /// attribute to the view's constructor, which applies layout_width, padding, style and the
        /// rest.
        /// </summary>
        static void ApplyAttributes(View view, XElement e)
        {
            var id = (string)e.Attribute(android + "id");
            if (id != null) view.Id = AppResources.IdByName(id.Substring(id.IndexOf('/') + 1));
            var text = (string)e.Attribute(android + "text");
            if (text != null && view is TextView) ((TextView)view).Text = AppResources.Text(text);
            var visibility = (string)e.Attribute(android + "visibility");
            if (visibility == "gone") view.Visibility = ViewStates.Gone;
            if (visibility == "invisible") view.Visibility = ViewStates.Invisible;
            var src = (string)e.Attribute(android + "src");
            if (src != null && view is ImageView) ((ImageView)view).Shown = src.Substring(src.IndexOf('/') + 1);
        }

        static Type Resolve(string name)
        {
            lock (types)
            {
                Type type;
                if (types.TryGetValue(name, out type)) return type;
                var standIn = typeof(View).Assembly;
                if (name.IndexOf('.') < 0)
                {
                    type = new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }
                        .Select(ns => standIn.GetType(ns + name)).FirstOrDefault(t => t != null);
                }
                else
                {
                    string shortName = name.Substring(name.LastIndexOf('.') + 1);
                    type = standIn.GetTypes().Concat(AppFiles.App.GetTypes())
                        .Where(t => typeof(View).IsAssignableFrom(t))
                        .FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase))
                        ?? (name.StartsWith("android.", StringComparison.OrdinalIgnoreCase)
                            ? standIn.GetTypes().FirstOrDefault(t => t.Name == shortName && typeof(View).IsAssignableFrom(t))
                            : null);
                }
                if (type == null) throw new InvalidOperationException("No view class for layout element " + name);
                types[name] = type;
                return type;
            }
        }

        internal static T FirstOf<T>(View view) where T : View
        {
            if (view is T) return (T)view;
            foreach (var child in view.ShownChildren)
            {
                var found = FirstOf<T>(child);
                if (found != null) return found;
            }
            return null;
        }
    }

    // The UI thread: the device's main thread, with a queue that RunOnUiThread, AsyncTask and the SynchronizationContext post to.
    public static class UiThread
    {
        static Thread main;
        static readonly Queue<Action> queue = new Queue<Action>();
        static int background;

        class Context : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { UiThread.Post(() => d(state)); }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread == main) { d(state); return; }
                var done = new ManualResetEvent(false);
                UiThread.Post(() => { try { d(state); } finally { done.Set(); } });
                done.WaitOne();
            }

            public override void OperationStarted() { BackgroundStarted(); }
            public override void OperationCompleted() { BackgroundFinished(); }
            public override SynchronizationContext CreateCopy() { return this; }
        }

        // Makes the calling thread the UI thread.
        public static void Init()
        {
            main = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new Context());
        }

        internal static void Run(Action action)
        {
            if (main == null || Thread.CurrentThread == main) action();
            else Post(action);
        }

        internal static void Post(Action action)
        {
            if (main == null)
            {
                action();
                return;
            }
            lock (queue)
            {
                queue.Enqueue(action);
                Monitor.PulseAll(queue);
            }
        }

        internal static void BackgroundStarted() { Interlocked.Increment(ref background); }
        internal static void BackgroundFinished() { Interlocked.Decrement(ref background); }

        // Runs what is queued now; true when anything ran. An exception is what would crash the app: it is reported and the device goes on.
        static bool RunPending()
        {
            bool ran = false;
            while (true)
            {
                Action action;
                lock (queue)
                {
                    if (queue.Count == 0) return ran;
                    action = queue.Dequeue();
                }
                ran = true;
                Guard(action);
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                ActivityHost.Report("! crash: " + ex.GetType().Name + ": " + ex.Message);
                Console.Error.WriteLine(ex);
            }
        }

        static int PoolThreadsBusy()
        {
            int maxWorkers, maxIo, freeWorkers, freeIo;
            ThreadPool.GetMaxThreads(out maxWorkers, out maxIo);
            ThreadPool.GetAvailableThreads(out freeWorkers, out freeIo);
            return maxWorkers - freeWorkers;
        }

        // Pumps the UI queue until the app is idle: nothing queued for a while, no background work it started still running,
        // and no progress dialog or progress bar showing; at most `timeout`.
        public static void WaitIdle(TimeSpan quiet, TimeSpan timeout)
        {
            var start = DateTime.UtcNow;
            var lastWork = start;
            while (true)
            {
                if (RunPending()) lastWork = DateTime.UtcNow;
                Guard(ActivityHost.LayoutPass);
                if (RunPending()) lastWork = DateTime.UtcNow;
                var now = DateTime.UtcNow;
                bool busy = background > 0 || PoolThreadsBusy() > 0 || ActivityHost.ShowsProgress();
                if (!busy && now - lastWork >= quiet) return;
                if (now - start >= timeout) return;
                lock (queue)
                {
                    if (queue.Count == 0) Monitor.Wait(queue, 50);
                }
            }
        }
    }

    // The back stack and what the screen shows besides views: dialogs, toasts, intents handed outside the app.
    public static class ActivityHost
    {
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static readonly List<KeyValuePair<Dialog, Activity>> Dialogs = new List<KeyValuePair<Dialog, Activity>>();
        static readonly List<string> notes = new List<string>();

        internal static Activity Top { get { return Stack.LastOrDefault(); } }

        // Lines the device prints on its next screen: toasts, intents handed outside the app, errors.
        internal static void Report(string line) { lock (notes) notes.Add(line); }

        internal static List<string> TakeNotes()
        {
            lock (notes)
            {
                var taken = notes.ToList();
                notes.Clear();
                return taken;
            }
        }

        internal static void AddToast(string text) { Report("toast: " + text); }

        // Starts the launcher activity the way the phone's home screen does.
        public static void Launch(Type activityType)
        {
            UiThread.Guard(() => Start(null, new Intent(null, activityType), -1));
        }

        internal static void StartActivity(Context from, Intent intent, int requestCode)
        {
            if (intent.Component == null)
            {
                HandOutside(intent);
                return;
            }
            UiThread.Post(() => Start(from as Activity, intent, requestCode));
        }

        static void HandOutside(Intent intent)
        {
            if (intent.Action == Intent.ActionChooser && intent.Inner != null) intent = intent.Inner;
            if (intent.Action == Intent.ActionView) Report("VIEW " + intent.Data);
            else if (intent.Action == Intent.ActionSend)
            {
                Report("SEND subject=" + intent.GetStringExtra(Intent.ExtraSubject) + " text=" + intent.GetStringExtra(Intent.ExtraText));
            }
            else Report("INTENT " + intent.Action + " " + intent.Data);
        }

        static ActivityAttribute AttributeOf(Type type)
        {
            return (ActivityAttribute)type.GetCustomAttributes(typeof(ActivityAttribute), true).FirstOrDefault() ?? new ActivityAttribute();
        }

        static void Start(Activity caller, Intent intent, int requestCode)
        {
            var type = intent.Component;
            var mode = AttributeOf(type).LaunchMode;
            var live = Stack.Where(a => !a.Finishing).ToList();
            Activity existing = null;
            // A singleTop activity already on top is kept and BringToFront returns at once, so it
            // gets neither the new Intent nor any call, unlike Android, which delivers the intent
            // through OnNewIntent.
            if (mode == LaunchMode.SingleTop && live.LastOrDefault() != null && live.Last().GetType() == type) existing = live.Last();
            if (mode == LaunchMode.SingleTask || mode == LaunchMode.SingleInstance || (intent.Flags & ActivityFlags.ClearTop) != 0)
            {
                // With ClearTop on a standard-mode activity, the found instance is kept and
                // resumed here, whereas Android finishes it and creates a new one unless singleTop
                // mode or the SingleTop flag is set.
                existing = live.LastOrDefault(a => a.GetType() == type);
            }
            if (existing != null)
            {
                BringToFront(existing, mode == LaunchMode.SingleInstance && (intent.Flags & ActivityFlags.ClearTop) == 0);
                return;
            }

            var previous = Top;
            if (previous != null && previous.State == Activity.States.Resumed) previous.PerformPause();
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            activity.Caller = requestCode >= 0 ? caller : null;
            activity.RequestCode = requestCode;
            Stack.Add(activity);
            UiThread.Guard(activity.PerformCreate);
            if (Top == activity && !activity.Finishing) UiThread.Guard(activity.PerformResume);
            if (previous != null && Stack.Contains(previous)) Leave(previous);
        }

        // The activity below a newly shown one stops; one marked NoHistory goes.
        static void Leave(Activity previous)
        {
            if (previous.State == Activity.States.Resumed) UiThread.Guard(previous.PerformPause);
            if (previous.State == Activity.States.Paused)
            {
                UiThread.Guard(() => previous.PerformSaveInstanceState(new Bundle()));
                UiThread.Guard(previous.PerformStop);
                if (previous.Content != null) UiThread.Guard(() => previous.Content.DispatchWindowVisibility(ViewStates.Gone));
            }
            if (AttributeOf(previous.GetType()).NoHistory)
            {
                previous.Finishing = true;
                Destroy(previous);
            }
        }

        static void BringToFront(Activity existing, bool moveOnly)
        {
            var previous = Top;
            if (previous == existing) return;
            if (previous != null && previous.State == Activity.States.Resumed) UiThread.Guard(previous.PerformPause);
            if (moveOnly)
            {
                Stack.Remove(existing);
                Stack.Add(existing);
            }
            else
            {
                foreach (var above in Stack.Skip(Stack.IndexOf(existing) + 1).Reverse().ToList())
                {
                    above.Finishing = true;
                    if (above.State == Activity.States.Paused) UiThread.Guard(above.PerformStop);
                    Destroy(above);
                }
            }
            Resume(existing);
            if (moveOnly && previous != null) Leave(previous);
        }

        static void Resume(Activity activity)
        {
            if (activity.State == Activity.States.Stopped)
            {
                UiThread.Guard(activity.PerformRestart);
                if (activity.Content != null) UiThread.Guard(() => activity.Content.DispatchWindowVisibility(ViewStates.Visible));
            }
            if (activity.State != Activity.States.Resumed) UiThread.Guard(activity.PerformResume);
        }

        static void Destroy(Activity activity)
        {
            Stack.Remove(activity);
            lock (Dialogs) Dialogs.RemoveAll(d => d.Value == activity);
            UiThread.Guard(activity.PerformDestroy);
        }

        internal static void Finish(Activity activity)
        {
            activity.Finishing = true;
            UiThread.Post(() => FinishNow(activity));
        }

        static void FinishNow(Activity activity)
        {
            if (!Stack.Contains(activity)) return;
            bool wasTop = activity == Top;
            if (activity.State == Activity.States.Resumed) UiThread.Guard(activity.PerformPause);
            if (activity.Caller != null && Stack.Contains(activity.Caller))
            {
                // The result data is always null here, whereas Android passes the Intent given to
                // SetResult.
                UiThread.Guard(() => activity.Caller.PerformActivityResult(activity.RequestCode, activity.ResultCode, null));
            }
            var below = Stack.LastOrDefault(a => a != activity);
            if (wasTop && below != null) Resume(below);
            if (activity.State == Activity.States.Paused) UiThread.Guard(activity.PerformStop);
            Destroy(activity);
        }

        // The user's Back: an open dialog first (only a cancelable one goes, firing its CancelEvent), else the top activity's OnBackPressed.
        public static void Back()
        {
            var dialog = OpenDialogs().LastOrDefault();
            if (dialog != null)
            {
                if (dialog.Cancelable) dialog.Cancel();
                return;
            }
            if (Top != null) UiThread.Guard(Top.OnBackPressed);
        }

        // Ends the app: every activity finishes, top first.
        public static void Quit()
        {
            while (Top != null)
            {
                var activity = Top;
                activity.Finishing = true;
                if (activity.State == Activity.States.Resumed) UiThread.Guard(activity.PerformPause);
                if (activity.State == Activity.States.Paused) UiThread.Guard(activity.PerformStop);
                Destroy(activity);
            }
        }

        internal static void ShowDialog(Dialog dialog)
        {
            lock (Dialogs)
            {
                if (!Dialogs.Any(d => d.Key == dialog)) Dialogs.Add(new KeyValuePair<Dialog, Activity>(dialog, dialog.Context as Activity ?? Top));
            }
        }

        internal static void DismissDialog(Dialog dialog)
        {
            lock (Dialogs) Dialogs.RemoveAll(d => d.Key == dialog);
        }

        // The dialogs open over the top activity, oldest first.
        internal static List<Dialog> OpenDialogs()
        {
            var top = Top;
            lock (Dialogs) return Dialogs.Where(d => d.Value == top).Select(d => d.Key).ToList();
        }

        // What the screen shows: the top activity's content, then its dialogs' content.
        internal static IEnumerable<View> Windows()
        {
            var top = Top;
            if (top != null && top.Content != null) yield return top.Content;
            foreach (var d in OpenDialogs()) if (d.Content != null) yield return d.Content;
        }

        internal static void LayoutPass()
        {
            foreach (var window in Windows().ToList()) window.LayoutPass();
        }

        internal static bool ShowsProgress()
        {
            return OpenDialogs().Any(d => d is ProgressDialog) || Windows().Any(w => ShowsProgressBar(w));
        }

        static bool ShowsProgressBar(View view)
        {
            if (view.Visibility != ViewStates.Visible) return false;
            return view is ProgressBar || view.ShownChildren.Any(ShowsProgressBar);
        }
    }
}
