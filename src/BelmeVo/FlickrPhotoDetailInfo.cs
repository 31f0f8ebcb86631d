using System;
using Android.App;
using Android.OS;
using Android.Support.V4.Util;
using Android.Support.V4.View;
using Brirorex.Mobile.Framework;
using QuavoDex;

namespace BelmeVo
{
	/// <summary>
	/// Shows the photos of one set one by one (image, title, description), starting at the photo
	/// tapped in FlickrPhotoSetPage. The set is read from the cache that page filled, its
	/// missing urls and descriptions fetched.
	/// </summary>
	[Activity(Label = "@string/USEmbassyMediaKit")]
	public class FlickrPhotoDetailInfo : MediaFragmentActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			//The pages keep their bitmaps in this cache; made before base.OnCreate, which creates
			//the pages again when the process was killed
			int cacheSize = 4096 * 1024;
			SettingsAccessor.flickrPhotoDetailCache = new LruCache(cacheSize);

			base.OnCreate(bundle);

			SetContentView(Resource.Layout.FlickrPhotoDetailInfo);

			//Get extras
			int selectedPhoto = Intent.GetIntExtra("selectedPhoto", 0);
			string photosetID = Intent.GetStringExtra("selectedPhotoList");

			FlickrPhotoDetailInfoAccessor photoDetailInfo = new FlickrPhotoDetailInfoAccessor(AppConstants.FlickrAPIKey, AppConstants.JalnenorFlickrID);
			PhotoSetData record = photoDetailInfo.GetPhotoDetailInfo(photosetID, AppConstants.NumOfPhotos);

			ViewPager vp = FindViewById<ViewPager>(Resource.Id.photoDetailPager);
			vp.Adapter = new PhotoDetailInfoAdapter(this.SupportFragmentManager, record.photoIDs.Count, record);
			vp.SetCurrentItem(selectedPhoto, false);
		}
	}
}
