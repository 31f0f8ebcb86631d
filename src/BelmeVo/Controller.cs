using System;

using Android.App;
using Android.Content;
using Android.Widget;

using Brirorex.Mobile.Framework;
using QuavoDex;
using QuariNix;

namespace BelmeVo
{
    public static class Controller
    {
        /// <summary>
        /// Sends the user to the first setup step still missing: embassy, then language, then the
        /// top-level page.
        /// </summary>
        public static void ShowPageAfterSplashScreen(Activity curentActivity)
        {
            try
            {
                // Stores the current activity on every entry, before any page change.
                SettingsAccessor.CurrentActivity = curentActivity;

                if (!HasSelectedEmbassy)
                {
                    ShowSelectEmbassyPage(curentActivity);
                }
                else if (!HasSelectedLanguage)
                {
                    ShowSelectLanguagePage(curentActivity);
                }
                else
                {
                    ShowTopLevelPage(curentActivity);
                }
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
            }
        }

        public static void OnSelectEmbassyFinished(Activity curentActivity, Result resultCode)
        {
            try
            {
                SettingsAccessor.CurrentActivity = curentActivity;
                if (resultCode != Result.Ok)
                {
                    if (HasSelectedEmbassy)
                    {
                        Logger.WriteLineDebugging("Controller.OnActivityResult() - Request_SelectEmbassy Not OK - HasSelectedEmbassy");

                        // this happens when the user hits the back button.
                        ShowTopLevelPage(curentActivity);

                    }
                    else
                    {
                        Logger.WriteLineDebugging("Controller.OnActivityResult() - Request_SelectEmbassy - NOT OK - NOT HasSelectedEmbassy");

                        // this should not happen. Put them back where they started
                        ShowSelectEmbassyPage(curentActivity);
                    }
                }
                else
                {
                    Logger.WriteLineDebugging("Controller.OnActivityResult() - Request_SelectEmbassy - OK");

                    // English-only embassies skip the language screen by fixing the code to en-us.
                    if (AppSelections.SelectedEmbassy.IsEnglishOnly())
                    {
                        AppSelections.SelectedLanguageCode = "en-us";
                        ShowTopLevelPage(curentActivity);
                    }
                    else
                    {
                        ShowSelectLanguagePage(curentActivity);
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
            }

        }

        public static void OnSelectLanguageFinished(Activity curentActivity, Result resultCode)
        {
            try
            {
                SettingsAccessor.CurrentActivity = curentActivity;

                if (resultCode != Result.Ok)
                {
                    if (HasSelectedLanguage)
                    {
                        Logger.WriteLineDebugging("Controller.OnActivityResult() - Request_SelectLanguage - NOT OK - HasSelectedLanguage");

                        // this happens when the user hits the back button.
                        ShowTopLevelPage(curentActivity);

                    }
                    else
                    {
                        Logger.WriteLineDebugging("Controller.OnActivityResult() - Request_SelectLanguage - NOT OK - NOT HasSelectedLanguage");

                        // this should not happen. Put them back where they started
                        ShowSelectLanguagePage(curentActivity);
                    }
                }
                else
                {
                    Logger.WriteLineDebugging("Controller.OnActivityResult() - Request_SelectLanguage - OK");
                    ShowTopLevelPage(curentActivity);
                }
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
            }
        }

        

        #region Helper Methods

        /// <summary>
        /// The "StartedByController" extra makes the setup screen hand its result back to Controller.
        /// </summary>
        private static void ShowSelectEmbassyPage(Activity curentActivity)
        {
            Intent intent = new Intent(curentActivity, typeof(SelectEmbassyActivity));
            intent.PutExtra("StartedByController", true);
            curentActivity.StartActivity(intent);
        }
        private static void ShowSelectLanguagePage(Activity curentActivity)
        {
            Intent intent = new Intent(curentActivity, typeof(SelectLanguageActivity));
            intent.PutExtra("StartedByController", true);
            curentActivity.StartActivity(intent);
        }

        private static void ShowTopLevelPage(Activity curentActivity)
        {
            // This is the new top level landing activity
            Intent intent = new Intent(curentActivity, typeof(TopLevelActivity));
            // Tells TopLevelActivity that it was started after setup or after a change of embassy.
            intent.PutExtra("NewEmbassy", true);
            curentActivity.StartActivity(intent);
        }

        #endregion

        #region properties
        public static bool HasSelectedEmbassy
        {
            get { return AppSelections.HasSelectedEmbassy; }
        }
        public static bool HasSelectedLanguage
        {
            // An empty string counts as no language chosen.
            get { return !string.IsNullOrEmpty(AppSelections.SelectedLanguageCode); }
        }
        #endregion
    }
}
