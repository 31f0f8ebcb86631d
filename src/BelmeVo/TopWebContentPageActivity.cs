/*
 * Shows one embassy page in a web view, chosen by the "Page_Id" string extra of the launching
 * intent. OnCreate sets the layout and header, looks the id up in SelectedEmbassyPages and hands
 * the record's PageHtml to WebView.LoadUrl; GetPageSubtitle repeats the same lookup to supply the
 * record's title. Both methods log any exception and carry on.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Graphics;
using System.Web;

using Brirorex.Mobile.Framework;

using QuavoDex;

namespace BelmeVo
{
	[Activity(Label = "@string/USEmbassyMediaKit" )]
	public class TopWebContentPageActivity : MediaKitMenuActivity
	{
		// -------------------------------------------------------
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// Called on orientation change....
			SetContentView(Resource.Layout.TopWebContentPageActivity);

			SettingsAccessor.CurrentActivity = this;

			SetupHeaderFields();

			// If the intent carries no extras, reading Page_Id throws; the catch logs it and the
			// web view stays empty.
			try
			{
				// Get the Page Id
				string embassyPageId = Intent.Extras.GetString("Page_Id");

				EmbassyPageRecord embassyPageRec = SelectedEmbassyPages.GetPageWithId(embassyPageId);
				if (embassyPageRec != null)
				{
					WebView webView = FindViewById<WebView>(Resource.Id.XContentWebView);
					if (webView != null)
					{
						// PageHtml is passed to LoadUrl, so its value is loaded as a URL.
						webView.LoadUrl(embassyPageRec.PageHtml);
					}
				}
			}
			catch (Exception ex)
			{
				Brirorex.Mobile.Framework.Logger.LogException(ex);
			}
		}

		protected override string GetPageSubtitle()
		{
			// Stays empty when the id is unknown or the lookup throws.
			string pageTitle = string.Empty;
			try
			{
				// Get the Page Id
				string embassyPageId = Intent.Extras.GetString("Page_Id");

				EmbassyPageRecord embassyPageRec = SelectedEmbassyPages.GetPageWithId(embassyPageId);
				if (embassyPageRec != null)
				{
					pageTitle = embassyPageRec.Title;
				}
			}
			catch (Exception ex)
			{
				Brirorex.Mobile.Framework.Logger.LogException(ex);
			}
			return pageTitle;
		}
	}
}
