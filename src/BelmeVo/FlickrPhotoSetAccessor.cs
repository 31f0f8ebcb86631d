using System;
using System.Collections.Generic;
using System.Linq;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	/// <summary>
	/// Encapsulates functionality surrounding the retrieval of Flickr PhotoURL object 
	/// </summary>
	public class FlickrPhotoSetAccessor
	{
		/// <summary>
		/// These fields are static, so every instance shares one key, one user id and one web
		/// service.
		/// </summary>
		static private Brirorex.Mobile.Framework.PersistentCache2 _cache = new PersistentCache2();
		static private string api_key = "";
		static private string UserID = "";
		private int numberOfPhotoSets;

		// create instance of Flickr web service
		private static FlickrWebService fws;			

		/// <summary>
		/// Initializes a new instance of the <see cref="FlickrPhotoSetAccessor"/> class.
		/// </summary>
		/// <param name="apiKey">The API key.</param>
		/// <param name="userid">The userid.</param>
		public FlickrPhotoSetAccessor(string apiKey, string userid)
		{
			// Each construction overwrites the shared key, user id and web service, so all
			// existing instances then use the newest values.
			api_key = apiKey;
			UserID = userid;
			// initialize Flickr web service
			fws = new FlickrWebService(api_key);
		}

		/// <summary>
		/// Returns the cached photosets, or calls the flickr web service when none are cached
		/// </summary>
		/// <returns></returns>
		public List<PhotoSetData> GetPhotoSets(int NumOfSets)
		{
			//find photosets in cache
			List<PhotoSetData> cachedPhotoSetsList = GetRecordsInCache();
			// An empty cache, including a missing or unexpected record, triggers a download.
			// GetRecordsFromFlickr returns null when the key is empty or the download fails.
			if (cachedPhotoSetsList.Count == 0)
			{
				//if the photoset is not in cache retrive it from flickr
				return GetRecordsFromFlickr(NumOfSets);
			}
			else
			{
				return cachedPhotoSetsList;
			}
		}

		/// <summary>
		/// Determines whether the cached photosets have expired
		/// </summary>
		/// <returns></returns>
		public bool HavePhotoSetsExpired()
		{
			return _cache.IsDataExpired(UserID);
		}

		/// <summary>
		/// Newly downloaded sets whose Id is not already cached are put in front of the cached
		/// ones, keeping download order. Example: download [A,B], cache [B,C]; B is dropped, A goes
		/// to index 0, giving [A,B,C].
		/// </summary>
		public List<PhotoSetData> getNewPhotoSetsFromFlickr()
		{
			// download the first page of sets; 0 per page asks Flickr for its full page, as ALL does
			// in FlickrGridPage, since an empty cache keeps this list whole
			List<PhotoSetData> flickrDataList = DownloadPhotoSets(0, 1);
			List<PhotoSetData> cachedPhotoSetsList = GetRecordsInCache();		
			PhotoSetCache photoSetCacheRecord = (PhotoSetCache)_cache.GetValueEvenIfExpired(UserID);
			if (cachedPhotoSetsList.Count == 0)
			{
				CachePhotoSets(flickrDataList);
				return flickrDataList;
			}

			for (int i = 0; i < flickrDataList.Count; i++)
			{
				for (int j = 0; j < cachedPhotoSetsList.Count; j++)
				{
					if (cachedPhotoSetsList[j].Id == flickrDataList[i].Id)
					{
						// Removing shifts later items down one place, so i-- makes the loop
						// revisit this index, and break stops comparing the removed item.
						flickrDataList.RemoveAt(i);
						i--;
						break;
					}
				}
			}
			Logger.WriteLineDebugging("Adding " + flickrDataList.Count + " new photosets.");
			for (int x = 0; x < flickrDataList.Count; x++)
			{
				cachedPhotoSetsList.Insert(x, flickrDataList[x]);
			}
			CachePhotoSets(cachedPhotoSetsList);
			return cachedPhotoSetsList;
		}

		/// <summary>
		/// Gets the next page.
		/// </summary>
		/// <param name="PageNum">The page num.</param>
		/// <param name="NumOfSets">The num of sets per page.</param>
		/// <returns></returns>
		public List<PhotoSetData> GetNextPage(int PageNum, int NumOfSets)
		{
			// Only the new page is returned. The cache is rewritten as the cached sets followed by
			// this page.
			List<PhotoSetData> nextPhotoSetList = new List<PhotoSetData>();
			// download the Photosets.
			nextPhotoSetList = DownloadPhotoSets(NumOfSets, PageNum);
			// download the already cached Photosets
			List<PhotoSetData> cachedPhotoSetsList = GetRecordsInCache();
			//adding two photoSetLists
			cachedPhotoSetsList.AddRange(nextPhotoSetList);
            Logger.WriteLineDebugging("Total Number of PhotoSets: " + cachedPhotoSetsList.Count);
			//cache the complete list 
			CachePhotoSets(cachedPhotoSetsList);
			return nextPhotoSetList;			
		}

		/// <summary>
		/// How many photosets are present in the cache.
		/// </summary>
		/// <returns></returns>
		public int PhotoSetsPresentInCache()
		{
			// Expired records are read too, so counts still work offline. This counts stored Ids,
			// which can exceed the sets GetRecordsInCache can load.
			object photoSetCacheContainer = _cache.GetValueEvenIfExpired(UserID);
			if (photoSetCacheContainer != null && photoSetCacheContainer is PhotoSetCache)
			{
				PhotoSetCache photoSetCacheRecord = (PhotoSetCache)photoSetCacheContainer;
				return photoSetCacheRecord.photoSetIDs.Count;
			}
			else
				return 0;
		}

		/// <summary>
		/// Gets the total number of photosets.
		/// </summary>
		/// <returns></returns>
		public int TotalNumberOfPhotoSets()
		{
			object photoSetCacheContainer = _cache.GetValueEvenIfExpired(UserID);
			if (photoSetCacheContainer != null && photoSetCacheContainer is PhotoSetCache)
			{
				PhotoSetCache photoSetCacheRecord = (PhotoSetCache)photoSetCacheContainer;
				// This is the total reported by the web service at the last caching, not the
				// number of sets cached.
				return photoSetCacheRecord.total;
			}
			else
				return 0;
		}


		/// <summary>
		/// Gets the photo sets from flickr.
		/// </summary>
		/// <param name="NumOfSets">The num of sets.</param>
		/// <returns></returns>
		private List<PhotoSetData> GetRecordsFromFlickr(int NumOfSets)
		{
			if (api_key != "")
			{
				// download the Photosets
				List<PhotoSetData> flickrDataList = DownloadPhotoSets(NumOfSets, 1);

				// A list whose first entry has stat "fail" is treated as a failed download and is
				// not cached.
				if (flickrDataList != null && flickrDataList.Count > 0 && flickrDataList[0].stat!="fail")
				{
					//cache the Photosets
					CachePhotoSets(flickrDataList);
					return flickrDataList;
				}
			}
			return null;
		}

		private List<PhotoSetData> DownloadPhotoSets(int NumOfSets, int PageNum)
		{
			List<PhotoSetData> mydata = new List<PhotoSetData>();
			mydata = fws.getlist(UserID, NumOfSets, PageNum);
			// CachePhotoSets writes this value into the index record, so a download must come
			// before caching. Otherwise the stored total is 0 or comes from an earlier download.
			numberOfPhotoSets = fws.totalPhotoSets;
			return mydata;
		}

		/// <summary>
		/// The record under UserID holds the ordered Ids, and each set is stored under UserID + Id.
		/// Sets that are missing or of another type are skipped. The result is never null.
		/// </summary>
		private List<PhotoSetData> GetRecordsInCache()
		{
			List<PhotoSetData> newRecordList = new List<PhotoSetData>();

			//extract the data structure containing the photoset Ids
			object photoSetCacheContainer = _cache.GetValueEvenIfExpired(UserID);
			if (photoSetCacheContainer != null && photoSetCacheContainer is PhotoSetCache)
			{
				PhotoSetCache photoSetCacheRecord = (PhotoSetCache)photoSetCacheContainer;
				//using the photoSet Ids and user id extract the photosets from the cache
				int count = photoSetCacheRecord.photoSetIDs.Count;				
				for (int i = 0; i < count; i++)
				{
					object photoSetInCacheObj = _cache.GetValueEvenIfExpired(UserID+(string)photoSetCacheRecord.photoSetIDs[i]);
					if (photoSetInCacheObj != null && photoSetInCacheObj is PhotoSetData)
					{
						newRecordList.Add((PhotoSetData)photoSetInCacheObj);
					}
				}				
			}
			return newRecordList;		
		}

		/// <summary>
		/// The index record is replaced as a whole, so recordList must be the full list to keep.
		/// Removing first replaces any entry already under the same key.
		/// </summary>
		private void CachePhotoSets(List<PhotoSetData> recordList)
		{
			//place the photo set id in the photosetcache record structure and place the whole
			//photosets in the persistent cache artifically by adding with the userid and photoset id string
			PhotoSetCache photosetIDStructure = new PhotoSetCache();
            
			for (int i = 0; i < recordList.Count; i++)
			{
				//first insert the photoset id into the cache record structure
				photosetIDStructure.photoSetIDs.Add(recordList[i].Id);
				//artifically insert the object into the cache using the flickr userID and the photoset id 
				_cache.Remove(UserID+recordList[i].Id);
				_cache.Add(UserID + recordList[i].Id, recordList[i], 1000, 1000, 1000);
			}
			photosetIDStructure.total = numberOfPhotoSets;
			Logger.WriteLineDebugging("Total number of photosets = " + photosetIDStructure.total);
			_cache.Remove(UserID);
			_cache.Add(UserID, photosetIDStructure,1000,1000,1000);

		}
	}
}
