/*
 * Shows the about screen: a version line built from a localized label and Settings.AppVersion, and
 * the selected embassy's flag-with-seal image, decoded from the file DownloadedFilesCache gives
 * for its URL. Each resume records a usage event.
 */
using System;
using System.Web;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Util;

using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	[Activity(Label = "About US Embassy Media Kit", LaunchMode = LaunchMode.SingleInstance)]
	public class AboutPageActivity : MediaKitMenuActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// Window features must be requested before SetContentView, so this call has to stay
			// above it.
			RequestWindowFeature(WindowFeatures.NoTitle);	// Force the title bar to not be shown
			SetContentView(Resource.Layout.AboutPage);

			SetupHeaderFields();

			#region Set Environment-Specific Values

			// One try covers both views, so an exception while setting the version also skips the
			// flag; either way it is only logged.
			try
			{
				TextView webAuthorVersion = FindViewById<TextView>(Resource.Id.WebAuthorVersion);
				if (webAuthorVersion != null)
				{
					webAuthorVersion.Text = GetString(Resource.String.About_Version) + " " + Settings.AppVersion;					
				}
				
				ImageView flagImage = FindViewById<ImageView>(Resource.Id.imagWithCountryFlagImage );
				if (flagImage != null)
				{
					string imagePath = DownloadedFilesCache.GetOrDownloadFile2(QuavoDex.AppSelections.SelectedEmbassy.FlagWithSealUrl);
					Bitmap flagBitmap = BitmapFactory.DecodeFile(imagePath);
					flagImage.SetImageBitmap(flagBitmap);
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
			#endregion
		}

		protected override void OnResume()
		{
			base.OnResume();
			QuavoDex.UsageTracking.AddUsage("ViewedAboutPage");
		}


	}
}
