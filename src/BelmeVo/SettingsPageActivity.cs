/*
 * Shows the settings screen, whose four buttons lead to embassy selection, language selection, the
 * about page and a full offline download. Changing country or language needs a network connection,
 * and each runs as a child activity started for a result. OnActivityResult then decides whether
 * this screen stays open, closes, or sends the app back to TopLevelActivity with a refresh flag.
 * The code's own exits go through CloseWithOk, so a caller waiting on this screen gets Result.Ok
 * from them.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Webkit;
using Android.Graphics;
using Android.Widget;
using Android.OS;
using Android.Media;
using Android.Content.PM;
using BelmeVo;
using QuariNix;
using QuavoDex;

using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	[Activity (
		Label = "@string/USEmbassyMediaKit"
		,ScreenOrientation=ScreenOrientation.Portrait			
		,LaunchMode=Android.Content.PM.LaunchMode.SingleTop
	)]			
	public class SettingsPageActivity : MediaKitMenuActivity
	{			
		/// <summary>
		/// Request codes that let OnActivityResult tell which child activity returned; any other
		/// code falls through its switch untouched.
		/// </summary>
		const int Request_SelectEmbassy = 102;
		const int Request_SelectLanguage = 103;
		
        protected override void OnCreate (Bundle bundle)
        {
			base.OnCreate (bundle);			
			
			// Required for using SettingsAccessor class
			SettingsAccessor.CurrentActivity = this;

			// This function removes the little white border between the title bar and the body
			RequestWindowFeature (WindowFeatures.NoTitle);		
			// The content is set only after the window feature request, because Android rejects
			// feature requests once content has been added.
			SetContentView(Resource.Layout.SettingsPageActivity);	
			
			// Any exception while wiring is logged and swallowed, leaving the screen up with
			// whichever buttons were wired before it.
			try 
			{					
				SetupHeaderFields();
				
				// Start - Wire up button events...
					Button btnCountry = FindViewById<Button>(Resource.Id.btn_select_country);
					// A missing button is logged and skipped, so the remaining buttons still get
					// wired.
					if (btnCountry != null)
					{					
						btnCountry.Click += HandleBtnSelectCountryClick;					
					}
					else
					{
						Logger.WriteLine("ERROR - The btn_select_country was not found in SettingsPageActivity.OnCreate()");
					}
				

					Button btnLanguage = FindViewById<Button>(Resource.Id.btn_select_language);
					if (btnLanguage != null)
					{
						btnLanguage.Click += HandleBtnSelectLanguageClick;
					}
					else
					{
						Logger.WriteLine("ERROR - The btn_select_language was not found in SettingsPageActivity.OnCreate()");
					}
				
					Button btnAbout = FindViewById<Button>(Resource.Id.btn_about);
					if (btnAbout != null)
					{
						btnAbout.Click += HandleBtnAboutClick;
					}
					else
					{
						Logger.WriteLine("ERROR - The btn_about was not found in SettingsPageActivity.OnCreate()");
					}
					
					Button btnDownload = FindViewById<Button>(Resource.Id.btn_download_all);
					if (btnDownload != null)
					{
						btnDownload.Click += HandleBtnDownloadClick;
					}
					else
					{
						Logger.WriteLine("ERROR - The btn_download_all was not found in SettingsPageActivity.OnCreate()");
					}					
				// End - Wire up button events
				
								
			}
			catch(Exception exc)
			{
				Logger.LogException(exc);	
			}
		}
		
		
		void HandleBtnDownloadClick (object sender, EventArgs e)
		{
			UsageTracking.AddUsage("DownloadOfflineContent");
			// The download is started with this activity as its context, and the settings screen
			// stays open meanwhile.
			DataSyncOperator.DoDownloadData(this);
		}
		
		
		private void HandleBtnAboutClick (object sender, EventArgs e)
		{		
			this.StartActivity(new Intent(this, typeof(AboutPageActivity)));
		
			// Settings finishes right after starting the about page, so pressing back on the about
			// page skips this screen.
			CloseWithOk();
		}
		
		private void HandleBtnSelectCountryClick (object sender, EventArgs e)
		{
			// The network is checked before the picker is launched, so no selection screen opens
			// while offline.
			if (!ZenleRen.Reachability.IsDefaultNetworkAvailable())
			{
				MediaKit.MessageBox.ShowAlert(GetString(Resource.String.YouMustBeConnectedToChangeCountry), this);
				return;
			}
			StartActivityForResult(new Intent(this, typeof(SelectEmbassyActivity)), Request_SelectEmbassy);
		}		

		private void HandleBtnSelectLanguageClick (object sender, EventArgs e)
		{
			// Like Controller, an English-only embassy has no language to pick.
			if (AppSelections.SelectedEmbassy.IsEnglishOnly())
			{
				MediaKit.MessageBox.ShowAlert(GetString(Resource.String.ThisCountryOnlySupportsEnglish), this);
				return;
			}
			// The English-only check runs first, so its alert is the one shown even when the
			// device is also offline.
			if (!ZenleRen.Reachability.IsDefaultNetworkAvailable())
			{
				MediaKit.MessageBox.ShowAlert(GetString(Resource.String.YouMustBeConnectedToChangeLanguage), this);
				return;
			}
			StartActivityForResult(new Intent(this, typeof(SelectLanguageActivity)), Request_SelectLanguage);
		}
		
		private void CloseWithOk()
        {
			SetResult( Result.Ok );
			Finish();
        }
		
		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult (requestCode, resultCode, data);

            switch (requestCode)
            {
			    case Request_SelectEmbassy:
				    // A confirmed embassy keeps this screen open. A cancelled or failed pick
				    // closes it and still reports Ok to its caller.
				    if (resultCode == Result.Ok)
				    {
					    Logger.WriteLineDebugging("SettingsPageActivity.OnActivityResult() - Request_SelectEmbassy - OK");
				    }
				    else
				    {
					    Logger.WriteLineDebugging("SettingsPageActivity.OnActivityResult() - Request_SelectEmbassy - NOT OK");
					    CloseWithOk();
				    }
				    break;
			
			    case Request_SelectLanguage:
				    // Only a confirmed language is acted on; any other result leaves this screen
				    // as it is.
				    if (resultCode == Result.Ok)
				    {
					    Logger.WriteLineDebugging("SettingsPageActivity.OnActivityResult() - Request_SelectLanguage - OK");
                        // Cached embassy pages are reset before TopLevelActivity is brought back.
                        // ClearTop removes the activities above it, and the ForceRefresh extra is
                        // set to true for it to read.
                        SelectedEmbassyPages.Reset();
                        Intent intent = new Intent(this, typeof(TopLevelActivity));
                        intent.PutExtra("ForceRefresh", true);
                        intent.AddFlags(ActivityFlags.BroughtToFront);
                        intent.AddFlags(ActivityFlags.ClearTop);      
                        this.StartActivity(intent);
                        CloseWithOk();
                        
				    }
				    break;
            }
        }
		protected override void OnResume()
        {
            base.OnResume();
            // This is recorded on each resume, including a return from the embassy or language
            // picker, not only when the page is first shown.
            UsageTracking.AddUsage("ViewedSettingsPage");
        }

        
	}
}
