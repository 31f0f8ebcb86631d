/*
 * A custom RelativeLayout that builds itself from the welcome page layout, hooks its join and
 * donate buttons to open two membership web pages, and records that the page was viewed. Any error
 * during setup is logged rather than thrown, so the view still constructs.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;
using Brirorex.Mobile.Framework;

using QuavoDex;

namespace BelmeVo
{
	public class WelcomePage : RelativeLayout
	{
		string _lastEmbassyId = string.Empty;
		string _lastLanguageCode = string.Empty;


		/// <summary>
		/// Every constructor ends in Initialize, so the page is built the same way whether it is
		/// created in code or inflated from XML.
		/// </summary>
		public WelcomePage(Context context) : base(context)
		{
			Initialize();
		}

		public WelcomePage(Context context, IAttributeSet attrs) : base(context, attrs)
		{

			Initialize ();
		}

		public WelcomePage(Context context, IAttributeSet attrs, int defStyle) : 
			base(context, attrs, defStyle)
		{
			Initialize ();
		}

		void Initialize()
		{
			try
			{
                // Inflating with this as the root puts the layout's children directly under this
                // view, which is why FindViewById below finds the buttons.
                var inflater = (Android.Views.LayoutInflater)Context.GetSystemService(
                        Context.LayoutInflaterService);
                inflater.Inflate(Resource.Layout.WelcomePageLayout, this);

				Logger.WriteLineDebugging("WelcomePage.Initialize()");

				var joinButton = FindViewById<Button>(Resource.Id.buttonVelrivanJoinLink);
				var donateButton = FindViewById<Button>(Resource.Id.buttonVelrivanDonateLink);

				joinButton.Click += joinButton_Click;
				donateButton.Click += donateButton_Click;

				// The usage record is written only if every step above succeeded, because an
				// exception jumps straight to the catch.
				UsageTracking.AddUsage("ViewedWelcomePage");

			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}

	    void joinButton_Click(object sender, EventArgs e)
		{
			// ActionView with a web URI lets the system choose an app, usually a browser, to show
			// the page.
			var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://membership.example/members_online/members/membership_landing.asp"));

			Context.StartActivity(intent); 
		}
		void donateButton_Click(object sender, EventArgs e)
		{
			var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://membership.example/members_online/members/donations.asp?ac=SYSAFEN"));

			Context.StartActivity(intent); 
		}
	}
}
