/*
 * Fragment that builds its view from a content string: "Welcome" gives a WelcomePage, any other
 * text gives a CategoryPage for that text, and the "???" default gives no view.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;

using System;

namespace BelmeVo
{
    class TestFragment : Android.Support.V4.App.Fragment
	{
		const string KEY_CONTENT = "TestFragment:Content";
		
		string mContent = "???";
		
		bool Welcome = true;

		
		public TestFragment() : base ()
		{
		}
		
		public override void OnDestroy ()
		{
			base.OnDestroy ();
		}

		public override void OnStop ()
		{
			base.OnStop ();
		}

		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
		}

		public override void OnPause ()
		{
			base.OnPause ();
		}

		
		public TestFragment(string content): base()
		{
			mContent = content;
		}
		

		public override Android.Views.View OnCreateView (Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			// Only the parameterless constructor leaves the "???" marker, so such a fragment
			// returns null and shows nothing.
			if (mContent.Equals("???"))
			{
				return null;
			}
			
			// Logs the content string before a page is created for it.
			Brirorex.Mobile.Framework.Logger.WriteLine("Fragment " + mContent + " in OnCreateView");
			
			string text = mContent;
			
			if (text.Equals("Welcome"))
			{
				return new WelcomePage(this.Activity);
			}
			else
			{
				return new CategoryPage(this.Activity, text );
			}
		}
	}
}
