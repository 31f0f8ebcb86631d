using System;
using System.Threading;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	/// <summary>
	/// Shows one photo full screen with its address; the file is fetched through the download
	/// cache on a pool thread.
	/// </summary>
	[Activity(Label = "@string/USEmbassyMediaKit")]
	public class FlickrPhotoFullTouch : Activity
	{
		string photoUrl;
		ImageView image;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			RequestWindowFeature(WindowFeatures.NoTitle);
			SetContentView(Resource.Layout.flickrphotofulltouch);

			photoUrl = Intent.GetStringExtra("PhotoUrl");
			image = FindViewById<ImageView>(Resource.Id.fullTouchImage);
			FindViewById<TextView>(Resource.Id.fullTouchUrl).Text = photoUrl;

			ThreadPool.QueueUserWorkItem(downloadPhoto);
		}

		void downloadPhoto(object state)
		{
			string fileLocation = DownloadedFilesCache.GetOrDownloadFile2(photoUrl);
			Bitmap bitmap = BitmapFactory.DecodeFile(fileLocation);
			RunOnUiThread(() => image.SetImageBitmap(bitmap));
		}
	}
}
