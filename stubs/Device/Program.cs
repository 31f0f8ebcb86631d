// Stands in for the phone: starts the app's launcher activity on the Android stand-in, takes typed touches and prints each screen as text.
//
// Input, one command a line (anything else prints "error: unknown command: <line>"):
//   tap ID        Click the first shown view with that id name (in the newest open dialog first, then the activity);
//                 where no id has that name, the first shown view of that class name (as printed) that has a Click handler
//   item ID N     ItemClick on row N (from 0) of the shown list or grid with that id name
//   page ID N     Set the CurrentItem of the shown pager with that id name to N (from 0)
//   menu          Show the options menu (OnCreateOptionsMenu on a fresh menu)
//   menu N        Pick item N (from 0, in the shown order) of a fresh options menu
//   dialog N      Pick row N of the list in the newest open dialog, or else its button N (0 = positive, 1 = negative)
//   back          Cancel the newest open dialog if it is cancelable (an open dialog that is not stops Back), else Back on the activity
//   quit          Finish every activity and end (so does the end of input)
//
// Output: after the start and after each command, once the app is idle (nothing queued to the UI thread for 400 ms, no thread-pool
// work, AsyncTask or BackgroundWorker running, no progress dialog or progress bar shown; or the cap below), one screen:
//   > <command>                      the command, echoed (not for the start)
//   activity: <ClassName>            the top activity ("activity: none" once every activity has finished)
//   then the shown views, depth first, two more spaces of indent per level of nesting of printed views;
//   views that are Gone or Invisible are left out with everything in them; <id> is the id name, or "-" with no id:
//     <Class> <id>: <text>           a TextView or Button (Class is the view's own class name)
//     <Class> <id>: <image>          an ImageView/ImageButton: the bitmap's file name or the drawable's name (empty if none)
//     <Class> <id>: <url>            a WebView with a URL loaded; "<Class> <id>: html: <text>" for loaded HTML reduced to its text
//     ProgressBar <id>               a shown progress bar
//     <Class> <id>: <n> rows         a ListView or GridView, then one line per row: "  <i>: <texts of the row joined by " | ">"
//                                    (a row with no text shows its images instead, as an ImageView does)
//     <Class> <id>: page <i> of <n>  a ViewPager (pages counted from 0), then its current page's view nested below it
//     <Class> <id>: marks <i> of <n> a CirclePageIndicator and the page it marks
//     <Class> <id>                   one of the app's own views (and any other view with an id)
//   dialog: <title>                  each open dialog, then nested:
//     message: <text>                its message
//     progress: <i>/<max>            a horizontal progress dialog's progress
//     <views of its content>         as above (its list's rows are what "dialog N" picks)
//     button <n>: <text>             its buttons
//   menu:                            after "menu", then "  <n>: <title>" per item
//   toast: <text>                    each toast shown since the last screen
//   VIEW <url>                       each ACTION_VIEW intent handed outside the app since the last screen
//   SEND subject=<subject> text=<text>   each ACTION_SEND intent (also through a chooser)
//   (every text printed is on one line: runs of white space in it, line breaks too, are printed as one space)
//   error: <message>                 a bad command, unknown id, bad index or missing string resource
//   ! crash: <Exception>: <message>  an exception the app let through on the UI thread (stack trace on stderr)
//   ----                             ends the screen
//
// Environment: DEVICE_OFFLINE=1 makes the connectivity service report no network; DEVICE_LOG=1 writes Android Log calls to stderr;
// DEVICE_IDLE_TIMEOUT=<seconds> caps the wait for the app to go idle after each step (default 20).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Android.App;
using Android.StandIn;
using Android.Support.V4.View;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Device
{
    static class Program
    {
        static readonly StringBuilder screen = new StringBuilder();

        static int Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            UiThread.Init();
            var app = Assembly.Load("BelmeVo");
            var launcher = app.GetTypes().FirstOrDefault(t =>
                t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
            if (launcher == null)
            {
                Console.WriteLine("error: no [Activity(MainLauncher = true)] class in " + app.GetName().Name);
                return 1;
            }
            ActivityHost.Launch(launcher);
            Settle();
            Print(null);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit") break;
                string menu = null;
                UiThread.Guard(() => menu = Run(line));
                Settle();
                Print(line, menu);
            }
            ActivityHost.Quit();
            UiThread.WaitIdle(TimeSpan.FromMilliseconds(200), TimeSpan.FromSeconds(5));
            return 0;
        }

        static void Settle()
        {
            double seconds;
            var timeout = double.TryParse(Environment.GetEnvironmentVariable("DEVICE_IDLE_TIMEOUT"), out seconds) ? seconds : 20;
            UiThread.WaitIdle(TimeSpan.FromMilliseconds(400), TimeSpan.FromSeconds(timeout));
        }

        static void Error(string message) { ActivityHost.Report("error: " + message); }

        // Runs one command; returns the menu lines to print, if any.
        static string Run(string line)
        {
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int n;
            switch (words[0])
            {
                case "tap":
                    if (words.Length != 2) break;
                    {
                        var view = AppResources.IdByName(words[1]) == 0 ? FindClickable(words[1]) : Find<View>(words[1]);
                        if (view != null) view.PerformClick();
                    }
                    return null;
                case "item":
                    if (words.Length != 3 || !int.TryParse(words[2], out n)) break;
                    {
                        var list = Find<AdapterView>(words[1]);
                        if (list == null) return null;
                        list.EnsureRows();
                        if (n < 0 || n >= list.Rows.Count) Error("item " + words[1] + " " + n + ": the list has " + list.Rows.Count + " rows");
                        else list.PerformItemClick(n);
                    }
                    return null;
                case "page":
                    if (words.Length != 3 || !int.TryParse(words[2], out n)) break;
                    {
                        var pager = Find<ViewPager>(words[1]);
                        if (pager == null) return null;
                        if (n < 0 || n >= pager.Count) Error("page " + words[1] + " " + n + ": the pager has " + pager.Count + " pages");
                        else pager.CurrentItem = n;
                    }
                    return null;
                case "menu":
                    if (words.Length == 1) return ShowMenu();
                    if (words.Length != 2 || !int.TryParse(words[1], out n)) break;
                    PickMenu(n);
                    return null;
                case "dialog":
                    if (words.Length != 2 || !int.TryParse(words[1], out n)) break;
                    PickDialog(n);
                    return null;
                case "back":
                    if (words.Length != 1) break;
                    ActivityHost.Back();
                    return null;
            }
            Error("unknown command: " + line);
            return null;
        }

        static Menu BuildMenu()
        {
            var top = ActivityHost.Top;
            if (top == null) return null;
            var menu = new Menu();
            return top.OnCreateOptionsMenu(menu) ? menu : new Menu();
        }

        static string ShowMenu()
        {
            var menu = BuildMenu();
            var text = new StringBuilder("menu:\n");
            if (menu != null)
            {
                int i = 0;
                foreach (var item in menu.Shown) text.Append("  " + i++ + ": " + item.TitleFormatted + "\n");
            }
            return text.ToString();
        }

        static void PickMenu(int n)
        {
            var menu = BuildMenu();
            var items = menu == null ? new List<MenuItem>() : menu.Shown;
            if (n < 0 || n >= items.Count)
            {
                Error("menu " + n + ": the menu has " + items.Count + " items");
                return;
            }
            ActivityHost.Top.OnMenuItemSelected(0, items[n]);
        }

        static void PickDialog(int n)
        {
            var dialog = ActivityHost.OpenDialogs().LastOrDefault();
            if (dialog == null)
            {
                Error("dialog " + n + ": no dialog is open");
                return;
            }
            var list = dialog.Content == null ? null : Shown(dialog.Content).OfType<AdapterView>().FirstOrDefault();
            if (list != null)
            {
                list.EnsureRows();
                if (n < 0 || n >= list.Rows.Count) Error("dialog " + n + ": the dialog's list has " + list.Rows.Count + " rows");
                else list.PerformItemClick(n);
                return;
            }
            var alert = dialog as AlertDialog;
            int buttons = alert == null ? 0 : alert.Buttons.Count;
            if (n < 0 || n >= buttons) Error("dialog " + n + ": the dialog has " + buttons + " buttons");
            else alert.PerformButton(n);
        }

        // The shown views of a window, depth first, leaving out Gone and Invisible ones with everything in them.
        static IEnumerable<View> Shown(View view)
        {
            if (view.Visibility != ViewStates.Visible) yield break;
            yield return view;
            foreach (var child in view.ShownChildren)
                foreach (var v in Shown(child)) yield return v;
        }

        // The first shown view with that id name, in the newest open dialog first.
        static T Find<T>(string idName) where T : View
        {
            int id = AppResources.IdByName(idName);
            if (id == 0)
            {
                Error("no id named " + idName);
                return null;
            }
            var windows = ActivityHost.Windows().Reverse().ToList();
            var view = windows.SelectMany(Shown).FirstOrDefault(v => v.Id == id);
            if (view == null) Error("no shown view " + idName);
            else if (!(view is T))
            {
                Error(idName + " is a " + view.GetType().Name + ", not a " + typeof(T).Name);
                return null;
            }
            return view as T;
        }

        static readonly FieldInfo clickField = typeof(View).GetField("Click", BindingFlags.Instance | BindingFlags.NonPublic);

        // The first shown view of that class name with a Click handler, in the newest open dialog first (for views made in code, with no id).
        static View FindClickable(string className)
        {
            var view = ActivityHost.Windows().Reverse().SelectMany(Shown)
                .FirstOrDefault(v => v.GetType().Name == className && clickField.GetValue(v) != null);
            if (view == null) Error("no id named " + className + " and no shown " + className + " with a Click handler");
            return view;
        }

        static void Print(string command, string menu = null)
        {
            var output = new StringBuilder();
            if (command != null) output.Append("> " + command + "\n");
            var top = ActivityHost.Top;
            output.Append("activity: " + (top == null ? "none" : top.GetType().Name) + "\n");
            if (top != null && top.Content != null) PrintView(output, top.Content, 1);
            foreach (var dialog in ActivityHost.OpenDialogs())
            {
                output.Append(("dialog: " + OneLine(dialog.Title)).TrimEnd() + "\n");
                var alert = dialog as AlertDialog;
                if (alert != null && !string.IsNullOrEmpty(alert.Message)) output.Append("  message: " + OneLine(alert.Message) + "\n");
                var progress = dialog as ProgressDialog;
                if (progress != null && progress.Style == ProgressDialogStyle.Horizontal) output.Append("  progress: " + progress.Progress + "/" + progress.Max + "\n");
                if (dialog.Content != null) PrintView(output, dialog.Content, 1);
                if (alert != null)
                {
                    for (int i = 0; i < alert.Buttons.Count; i++) output.Append("  button " + i + ": " + alert.Buttons[i].Key + "\n");
                }
            }
            if (menu != null) output.Append(menu);
            foreach (var note in ActivityHost.TakeNotes()) output.Append(OneLine(note) + "\n");
            output.Append("----\n");
            Console.Write(output.ToString());
            Console.Out.Flush();
        }

        static string IdOf(View view)
        {
            return view.Id == 0 ? "-" : AppResources.IdName(view.Id) ?? view.Id.ToString();
        }

        static bool IsAppView(View view) { return view.GetType().Assembly != typeof(View).Assembly; }

        static void PrintView(StringBuilder output, View view, int depth)
        {
            if (view.Visibility != ViewStates.Visible) return;
            string indent = new string(' ', depth * 2);
            string head = view.GetType().Name + " " + IdOf(view);
            string line = null;
            var pager = view as ViewPager;
            var list = view as AdapterView;
            if (view is TextView) line = head + ": " + OneLine(((TextView)view).Text);
            else if (view is ImageView) line = head + ": " + ((ImageView)view).Shown;
            else if (view is WebView)
            {
                var web = (WebView)view;
                line = head + ": " + (web.Html != null ? "html: " + HtmlText(web.Html) : web.Url);
            }
            else if (view is ProgressBar) line = head;
            else if (pager != null) line = head + ": page " + pager.CurrentItem + " of " + pager.Count;
            else if (view is ViewPagerIndicator.CirclePageIndicator) line = head + ": marks " + ((ViewPagerIndicator.CirclePageIndicator)view).Marked;
            else if (list != null) line = head + ": " + list.Rows.Count + " rows";
            else if (view.Id != 0 || IsAppView(view)) line = head;

            int childDepth = depth;
            if (line != null)
            {
                output.Append((indent + line).TrimEnd() + "\n");
                childDepth = depth + 1;
            }
            if (list != null)
            {
                for (int i = 0; i < list.Rows.Count; i++)
                {
                    var row = list.Rows[i];
                    var texts = row == null ? new List<string>() : Shown(row).OfType<TextView>().Select(t => OneLine(t.Text)).ToList();
                    if (texts.Count == 0 && row != null) texts = Shown(row).OfType<ImageView>().Select(v => v.Shown ?? "").ToList();
                    output.Append(indent + "  " + i + ": " + string.Join(" | ", texts) + "\n");
                }
                return;
            }
            foreach (var child in view.ShownChildren) PrintView(output, child, childDepth);
        }

        static string OneLine(string text)
        {
            return text == null ? "" : Regex.Replace(text, @"\s+", " ").Trim();
        }

        static string HtmlText(string html)
        {
            html = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<[^>]*>", " ");
            return OneLine(WebUtility.HtmlDecode(html));
        }
    }
}
