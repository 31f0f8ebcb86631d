// Stands in for Android.Webkit, Android.Graphics(.Drawables), Android.Net, Android.Text and Android.Util.
using System;
using System.IO;
using Android.Content;
using Android.Content.Res;
using Android.StandIn;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : View
    {
        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal string Url;
        internal string Html;

        public void LoadUrl(string url) { Url = url; Html = null; }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Url = baseUrl;
            Html = data;
        }
    }
}

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        internal readonly string Name;

        internal Bitmap(string name) { Name = name; }

        public override string ToString() { return Name; }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeFile(string pathName)
        {
            // Returns a bitmap named after any existing file without reading its content, so a
            // file that is not an image still gives a bitmap; Android returns null when the data
            // cannot be decoded.
            return File.Exists(pathName) ? new Bitmap(Path.GetFileName(pathName)) : null;
        }

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            // Ignores opts, so InSampleSize has no effect here; Android uses it to subsample the
            // decoded image.
            return DecodeFile(pathName);
        }

        public static Bitmap DecodeResource(Resources res, int id)
        {
            return new Bitmap(AppResources.DrawableName(id));
        }

        public class Options : Java.Lang.Object
        {
            public Options() { }
            public int InSampleSize { get; set; }
        }
    }

    public struct Color
    {
        public static readonly Color Black = new Color();
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }

    public class BitmapDrawable : Drawable
    {
        readonly Bitmap bitmap;

        public BitmapDrawable(Resources res, Bitmap bitmap) { this.bitmap = bitmap; }

        public override string ToString() { return bitmap == null ? "" : bitmap.ToString(); }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) { return new Uri(uriString); }

        public override string ToString() { return text; }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo
        {
            // Is null only when DEVICE_OFFLINE is "1", and otherwise always reports connected
            // Wi-Fi; Android reports the device's actual default network.
            get { return Environment.GetEnvironmentVariable("DEVICE_OFFLINE") == "1" ? null : new NetworkInfo(); }
        }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public override string ToString() { return "NetworkInfo: type: WIFI, state: CONNECTED/CONNECTED, available: true"; }
    }
}

namespace Android.Text
{
    public class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence
    {
        readonly string text;

        public SpannableString(string source) { text = source; }

        public override string ToString() { return text; }
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    public static class Log
    {
        static int Write(string level, string tag, string msg)
        {
            // Prints only when DEVICE_LOG is "1" and always returns 0; Android always writes to
            // the log and returns the number of bytes written.
            if (Environment.GetEnvironmentVariable("DEVICE_LOG") == "1") Console.Error.WriteLine(level + "/" + tag + ": " + msg);
            return 0;
        }

        public static int Debug(string tag, string msg) { return Write("D", tag, msg); }
        public static int Verbose(string tag, string msg) { return Write("V", tag, msg); }
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
    }
}
