// Stands in for Android namespaces the app imports but takes no type from: one type each, so the usings resolve.
namespace Android.Database { public interface ICursor { } }
namespace Android.Database.Sqlite { public class SQLiteDatabase : Java.Lang.Object { } }
namespace Android.Gestures { public class GestureOverlayView : Java.Lang.Object { } }
namespace Android.Media { public class AudioManager : Java.Lang.Object { } }
namespace Android.Preferences { public class PreferenceManager : Java.Lang.Object { } }
namespace Android.Telephony { public class TelephonyManager : Java.Lang.Object { } }
namespace Android.Text.Method { public class LinkMovementMethod : Java.Lang.Object { } }
namespace Android.Text.Style { public class URLSpan : Java.Lang.Object { } }
namespace Android.Views.Animations { public class Animation : Java.Lang.Object { } }
namespace Android.Views.InputMethods { public class InputMethodManager : Java.Lang.Object { } }
namespace Android.Support.V4.Widget { public class DrawerLayout : Java.Lang.Object { } }
