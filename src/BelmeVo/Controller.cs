/*
 * Takes the user from the splash screen through setup: first an embassy, then a language, then the
 * top-level page. Each entry point first stores the given activity in
 * SettingsAccessor.CurrentActivity. It then picks the next screen from the selections saved in
 * AppSelections, read through HasSelectedEmbassy and HasSelectedLanguage. The setup screens report
 * back through OnSelectEmbassyFinished and OnSelectLanguageFinished, which choose the next page
 * from the result code and those same flags. Every entry point logs and swallows exceptions, so a
 * failure starts no new page and leaves the user on the current screen.
 */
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
        public static void ShowPageAfterSplashScreen(Activity currentActivity)
        {
            try
            {
                // Set before any branch runs, so the stored activity matches the one passed in
                // even if a later step throws.
                SettingsAccessor.CurrentActivity = currentActivity;

                // Embassy is checked before language. With neither chosen, the embassy page comes
                // first, and the language page is reached only once an embassy exists.
                if (!HasSelectedEmbassy)
                {
                    ShowSelectEmbassyPage(currentActivity);
                }
                else if (!HasSelectedLanguage)
                {
                    ShowSelectLanguagePage(currentActivity);
                }
                else
                {
                    ShowTopLevelPage(currentActivity);
                }
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
            }
        }

        public static void OnSelectEmbassyFinished(Activity currentActivity, Result resultCode)
        {
            try
            {
                SettingsAccessor.CurrentActivity = currentActivity;
                // Any result other than Ok counts as not finished. Where to go then depends on
                // whether an embassy was already saved before this visit.
                if (resultCode != Result.Ok)
                {
                    if (HasSelectedEmbassy)
                    {
                        Logger.WriteLineDebugging("Controller.OnActivityResult() - Request_SelectEmbassy Not OK - HasSelectedEmbassy");

                        // this happens when the user hits the back button.
                        ShowTopLevelPage(currentActivity);

                    }
                    else
                    {
                        Logger.WriteLineDebugging("Controller.OnActivityResult() - Request_SelectEmbassy - NOT OK - NOT HasSelectedEmbassy");

                        // this should not happen. Put them back where they started
                        ShowSelectEmbassyPage(currentActivity);
                    }
                }
                else
                {
                    Logger.WriteLineDebugging("Controller.OnActivityResult() - Request_SelectEmbassy - OK");

                    // An English-only embassy skips the language page. The code is fixed to
                    // "en-us", which also makes HasSelectedLanguage true on the next launch, so
                    // startup then goes straight to the top-level page.
                    if (AppSelections.SelectedEmbassy.IsEnglishOnly())
                    {
                        AppSelections.SelectedLanguageCode = "en-us";
                        ShowTopLevelPage(currentActivity);
                    }
                    else
                    {
                        ShowSelectLanguagePage(currentActivity);
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
            }

        }

        public static void OnSelectLanguageFinished(Activity currentActivity, Result resultCode)
        {
            try
            {
                SettingsAccessor.CurrentActivity = currentActivity;

                // A non-Ok result falls back to the top-level page only if some language code is
                // already stored; otherwise the language page is shown again.
                if (resultCode != Result.Ok)
                {
                    if (HasSelectedLanguage)
                    {
                        Logger.WriteLineDebugging("Controller.OnActivityResult() - Request_SelectLanguage - NOT OK - HasSelectedLanguage");

                        // this happens when the user hits the back button.
                        ShowTopLevelPage(currentActivity);

                    }
                    else
                    {
                        Logger.WriteLineDebugging("Controller.OnActivityResult() - Request_SelectLanguage - NOT OK - NOT HasSelectedLanguage");

                        // this should not happen. Put them back where they started
                        ShowSelectLanguagePage(currentActivity);
                    }
                }
                else
                {
                    Logger.WriteLineDebugging("Controller.OnActivityResult() - Request_SelectLanguage - OK");
                    ShowTopLevelPage(currentActivity);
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
        private static void ShowSelectEmbassyPage(Activity currentActivity)
        {
            Intent intent = new Intent(currentActivity, typeof(SelectEmbassyActivity));
            intent.PutExtra("StartedByController", true);
            currentActivity.StartActivity(intent);
        }
        private static void ShowSelectLanguagePage(Activity currentActivity)
        {
            Intent intent = new Intent(currentActivity, typeof(SelectLanguageActivity));
            intent.PutExtra("StartedByController", true);
            currentActivity.StartActivity(intent);
        }

        /// <summary>
        /// The "NewEmbassy" extra is set to true on every call, whichever of the routes above led
        /// here.
        /// </summary>
        private static void ShowTopLevelPage(Activity currentActivity)
        {
            // This is the new top level landing activity
            Intent intent = new Intent(currentActivity, typeof(TopLevelActivity));
            intent.PutExtra("NewEmbassy", true);
            currentActivity.StartActivity(intent);
        }

        #endregion

        #region properties
        public static bool HasSelectedEmbassy
        {
            get { return AppSelections.HasSelectedEmbassy; }
        }
        /// <summary>
        /// A language counts as selected when the stored code is neither null nor empty, so any
        /// non-empty code such as "en-us" passes.
        /// </summary>
        public static bool HasSelectedLanguage
        {
            get { return !string.IsNullOrEmpty(AppSelections.SelectedLanguageCode); }
        }
        #endregion
    }
}
