/*
 * Launcher screen that shows the splash theme and hands off at once to Controller to choose the
 * first page; NoHistory keeps it off the back stack.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace BelmeVo
{
    [Activity(Label = "@string/USEmbassyMediaKit", MainLauncher = true
            , NoHistory = true, Icon = "@drawable/launcherIcon", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.Splash")]
    public class SplashScreenActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Controller.ShowPageAfterSplashScreen(this);
        }
    }
}
