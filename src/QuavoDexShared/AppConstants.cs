/*
 * Rewrites web service URLs to point at another server. When a target server name is set and
 * differs from the referenced one, each occurrence of the referenced name in the URL is replaced
 * by the target name; otherwise the URL comes back as given.
 */
using System;
using System.Web;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Util;

namespace QuavoDexShared
{
	public class AppConstants : ZenleRen.IAppConstants
	{
		public string TargetServerName { get { return _targetServerName; } set { _targetServerName = value; } }
		private string _targetServerName = "";

		public string ReferencedServerName { get { return _referencedServerName; } set { _referencedServerName = value; } }
		private string _referencedServerName = "https://api.example";

		private bool HasDifferentTargetServer
		{
			get
			{
				if (string.IsNullOrEmpty(TargetServerName))
				{ return false; }
				else
				{ return (this.TargetServerName != ReferencedServerName); }
			}
		}

		public string GetAlternateWebServiceUrlWorker(string defaultWebServiceUrl)
		{
			if (!HasDifferentTargetServer)
			{ return defaultWebServiceUrl; }
			else
			{ return defaultWebServiceUrl.Replace(ReferencedServerName, TargetServerName); }
		}

		///////// Singleton

		static AppConstants instance;

		public static string GetAlternateWebServiceUrl(string defaultWebServiceUrl)
		{
			if (instance == null)
			{ instance = new AppConstants(); }
			return instance.GetAlternateWebServiceUrlWorker(defaultWebServiceUrl);
		}
	}
}
