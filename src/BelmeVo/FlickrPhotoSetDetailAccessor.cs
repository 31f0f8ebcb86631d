using System;
using System.Collections.Generic;
using Brirorex.Mobile.Framework;
using QuavoDex;
using Android.Util;

namespace BelmeVo
{
	/// <summary>
	/// The key and user ID are static, so constructing a second accessor changes them for every
	/// instance.
	/// </summary>
	internal class FlickrPhotoSetDetailAccessor
	{
		//Reference our core cache for storing our data.
		private static PersistentCache2 _cache = new PersistentCache2();
		private static string api_key = "";
		private static string userId =  "";
        private FlickrWebService fws;
        private int total;

		public FlickrPhotoSetDetailAccessor(string apiKey, string userID)
		{
			api_key = apiKey;
			userId = userID;
            fws = new FlickrWebService(api_key);
		}
		
		/// <summary>
		/// Uses the cached set when it has IDs and titles, even if expired; otherwise it asks the
		/// service for the first page.
		/// </summary>
		public PhotoSetData GetPhotoSetDetails(string PhotoSetID, int NumOfPhotos)
		{
            var photoSets = GetRecordsInCache(PhotoSetID);

            if (photoSets != null && photoSets.photoIDs != null && photoSets.photoTitles != null)
            {
			    return photoSets;
            }
			
			// A set that is not cached yet is downloaded from its Id alone.
			return GetRecordsFromFlickr(photoSets ?? new PhotoSetData { Id = PhotoSetID }, NumOfPhotos);
		}
		
		/// <summary>
		/// This method downloads a single photoset detail response (as a PhotoSetData) and caches it.
		/// </summary>
		/// <returns>
		/// The records from flickr.
		/// </returns>
		/// <param name='records'>
		/// The Flickr photoset to use to get the list of photos.
		/// </param>
		/// <param name='NumOfPhotos'>
		/// How many photos to download.
		/// </param>
		private PhotoSetData GetRecordsFromFlickr(PhotoSetData records, int NumOfPhotos)
		{
			// An empty key or set ID throws FormatException rather than returning null.
			if (api_key != "" && records.Id != "")
			{
				var downPhotoSet = DownloadPhotoSet(records, NumOfPhotos);
				
				// An empty download is not cached and yields null, so a later call retries.
				if (downPhotoSet != null && downPhotoSet.photoIDs.Count != 0)
				{
					_cache.Add(userId + records.Id, downPhotoSet);
					return downPhotoSet;
				}
			}
			else
			{
				throw new FormatException();
			}
			return null;
		}
		
		private PhotoSetData DownloadPhotoSet(PhotoSetData record, int NumOfPhotos)
		{
			return fws.getPhotos(record, NumOfPhotos, 1);
		}

        /// <summary>
        /// Appends the page to the passed record in place and re-caches it; all five lists grow
        /// together so indexes stay aligned.
        /// </summary>
        public PhotoSetData DownloadNextPage(PhotoSetData record, int NumOfPhotos, int PageNum)
        {
            Logger.WriteLineDebugging("Number of photos in record: " + record.photoIDs.Count);
            PhotoSetData photoSet = fws.getPhotos(record.Copy(record), NumOfPhotos, PageNum);
            Logger.WriteLineDebugging("Afterdownload record: " + record.photoIDs.Count);
            Logger.WriteLineDebugging("Number of Photos downloaded: " + photoSet.photoIDs.Count);

            record.photoIDs.AddRange(photoSet.photoIDs);
            record.photoTitles.AddRange(photoSet.photoTitles);
            record.photoUrls.AddRange(photoSet.photoUrls);
            record.photoIconUrls.AddRange(photoSet.photoIconUrls);
            record.photoDescriptions.AddRange(photoSet.photoDescriptions);

            _cache.Add(userId + record.Id, record);

            Logger.WriteLineDebugging("Number of Photos = " + record.photoIDs.Count); 

            return record;
        }

        /// <summary>
        /// Returns 0 when the set is not cached.
        /// </summary>
        public int NumberOfPhotosInCache(string PhotoSetID)
        {
            var photoSet = GetRecordsInCache(PhotoSetID);

            if(photoSet != null)
                return photoSet.photoIDs.Count;

            return 0;
        }

        public int totalPhotosInCache
        {
            get
            {
                return total;
            }
        }
		
		private PhotoSetData GetRecordsInCache(string PhotoSetID)
		{
			// Cache keys are the user ID followed by the set ID.
			return (PhotoSetData)_cache.GetValueEvenIfExpired(userId + PhotoSetID);
		}
	}
}
