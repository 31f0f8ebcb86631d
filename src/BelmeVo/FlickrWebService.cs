/*
 * Wraps Flickr's REST API for a photo gallery: each method builds a query URL with the shared API
 * key, downloads JSON synchronously with WebClient and parses it with System.Json into
 * PhotoSetData records. getlist fetches a page of photo sets, and getPhotos fills one set's
 * per-photo lists. GetPhotoUrls, GetPhotoDescriptions and the two AtLocation methods then add
 * medium image URLs, descriptions and share links, by photo index. Totals from the latest list
 * calls are kept in fields that the two properties expose. Only getlist and
 * DownloadRemainingPhotos catch exceptions; the other methods let network or parsing errors reach
 * the caller.
 */
using System.Net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Json;
using QuavoDex;
using Brirorex.Mobile.Framework;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace BelmeVo 
{
	public class FlickrWebService
	{
		/// <summary>
		/// Static, so every instance uses the key passed to the most recently constructed
		/// FlickrWebService.
		/// </summary>
		private static string api_key = "";
		/// <summary>
		/// Photo-set total reported by the last successful getlist call; 0 until then.
		/// </summary>
		private int total;
		/// <summary>
		/// Photo total reported by the last getPhotos call, for whichever set that was.
		/// </summary>
		private int totalPhotos;

		public int totalPhotoSets
		{
			get {
				
				return total;
			}
		}

		public int totalNumberOfPhotos
		{
			get {
				
				return totalPhotos;
			}
		}

		public FlickrWebService (string apiKey)
		{
			api_key = apiKey;
		}

		/// <summary>
		/// Requests one page of the user's photo sets, with NumOfSets sets per page, and maps each
		/// entry to a PhotoSetData. Any failure, such as a network error, a missing "photosets"
		/// object or a non-numeric total, makes the method return null instead of a list, so
		/// callers must check for null.
		/// </summary>
		public List<PhotoSetData> getlist(string UserID,int NumOfSets, int PageNum){
			List<PhotoSetData> item = new List<PhotoSetData> ();
			try{
				string url = string.Format("https://api.flickr.com/services/rest/?method=flickr.photosets.getList&api_key=" + api_key + "&user_id=" + UserID + "&page=" + PageNum +"&per_page=" + NumOfSets + "&format=json&nojsoncallback=1");
				string json = new WebClient().DownloadString(url);

				// Parse the JSON response.
				JsonObject jsonObject = JsonValue.Parse(json) as JsonObject;
				JsonObject photosets = jsonObject["photosets"] as JsonObject;

				// Updated before the sets are parsed, so totalPhotoSets can change even if a later
				// step fails and the method returns null.
				total = (int)photosets["total"];
				JsonArray photoset = photosets["photoset"] as JsonArray;

				//Get data
				for (int i=0; i < photoset.Count; i++) {
					JsonObject jsonPhotoSet = photoset [i] as JsonObject;
					PhotoSetData set = new PhotoSetData ();
					string temp;
					if (jsonPhotoSet.ContainsKey ("id")) {
						temp = (string)jsonPhotoSet ["id"];
						set.Id = temp;
					}

					// "primary" is the ID of the set's cover photo, which DownloadRemainingPhotos
					// later resolves to image URLs.
					if (jsonPhotoSet.ContainsKey ("primary")) {
						temp = (string)jsonPhotoSet ["primary"];
						set.primary = temp;
					}

					if (jsonPhotoSet.ContainsKey ("secret")) {
						temp = (string)jsonPhotoSet ["secret"];
						set.secret = temp;
					}

					// Flickr wraps titles and descriptions in an object whose text sits under
					// "_content".
					if (jsonPhotoSet.ContainsKey ("title")) {
						JsonObject jsonTitle = jsonPhotoSet ["title"] as JsonObject;
						temp = (string)jsonTitle ["_content"];
						set.title = temp;
					}

					if (jsonPhotoSet.ContainsKey ("description")) {
						JsonObject jsonDescription = jsonPhotoSet ["description"] as JsonObject;
						temp = (string)jsonDescription ["_content"];
						// An empty description becomes a fixed placeholder; a missing
						// "description" key leaves the field unset.
						if (temp == "") {
							temp = "Description unavailable";
						}
						set.description = temp;
					}

					item.Add(set);
				}
			
			}
			catch(Exception){
				item = null;
			}
			return item;
		}

		/// <summary>
		/// Lists one page of photos in the given set, asking Flickr for extras so that descriptions
		/// and the square (url_q) and medium (url_m) URLs arrive in the same response. It runs the
		/// five per-photo lists again from empty and appends to each one only for photos that carry
		/// the matching key. No exception is caught here.
		/// </summary>
		public PhotoSetData getPhotos(PhotoSetData records, int NumOfPhotos, int PageNum){
			string url = string.Format("https://api.flickr.com/services/rest/?method=flickr.photosets.getPhotos&api_key=" + api_key + "&photoset_id=" + records.Id + "&extras=description%2C+url_q%2C+url_m&per_page=" + NumOfPhotos + "&page=" + PageNum + "&media=photos&format=json&nojsoncallback=1");
			Logger.WriteLineDebugging ("Making call to get photos");
			string json = new WebClient().DownloadString(url);
			Logger.WriteLineDebugging ("Call made");
			//Parsing response & getting specific values
			JsonObject jsonObject = JsonValue.Parse(json) as JsonObject;
			JsonObject photoset = jsonObject["photoset"] as JsonObject;

			// Copied onto the record as well as kept in this service's field.
			totalPhotos = (int)photoset["total"];
			records.totalNumberOfPhotos = totalPhotos;
			JsonArray photo = photoset["photo"] as JsonArray;

			records.photoIDs = new ArrayList ();
			records.photoTitles = new ArrayList ();
			records.photoUrls = new ArrayList ();
			records.photoIconUrls = new ArrayList (); 
			records.photoDescriptions = new ArrayList ();

			//Getting IDs, Names, and Urls not actual pictures
			int PhotoCount = photo.Count;
			for (int j=0; j < PhotoCount; j++) {
				JsonObject photoInfo = photo [j] as JsonObject;
			  
				if (photoInfo.ContainsKey ("id")) {
					records.photoIDs.Add ((string)photoInfo ["id"]);
				}

				if (photoInfo.ContainsKey ("title")) {
					records.photoTitles.Add ((string)photoInfo ["title"]);
					Logger.WriteLineDebugging ("Title: " + records.title);
				}

				if (photoInfo.ContainsKey ("url_q")) {
					records.photoIconUrls.Add ((string)photoInfo ["url_q"]);
					Logger.WriteLineDebugging ("Photo Icon Url: " + (string)records.photoIconUrls[j]);
				}
				if (photoInfo.ContainsKey ("url_m")) {
					records.photoUrls.Add ((string)photoInfo ["url_m"]);
					Logger.WriteLineDebugging ("Photo Url: " + (string)records.photoUrls[j]);
				}
				if (photoInfo.ContainsKey ("description")) {
					JsonObject descriptions = photoInfo ["description"] as JsonObject;
					records.photoDescriptions.Add((string)descriptions["_content"]);
					Logger.WriteLineDebugging ("Description: " + (string)records.photoDescriptions[j]);
				}
				Logger.WriteLineDebugging ("Finshed parsing image " + j);
			}

			return records;
		}

		/// <summary>
		/// Resolves the cover photo of the set at index location to two image URLs and saves the
		/// updated record in PersistentCache2. It returns the "Large Square" URL, or "" when any
		/// step fails, including an out-of-range location.
		/// </summary>
		public string DownloadRemainingPhotos(List<PhotoSetData> items, int location){
			PersistentCache2 Storage = new PersistentCache2();
			int CurPos = location;

			try{
				string PrimaryUrl = string.Format ("https://api.flickr.com/services/rest/?method=flickr.photos.getSizes&api_key=" + api_key + "&photo_id=" + items[CurPos].primary + "&format=json&nojsoncallback=1");
				Logger.WriteLineDebugging ("Making call for Primary Url in PhotoSet " + items[CurPos].title);
				string PrimaryResponse = new WebClient().DownloadString(PrimaryUrl);
				Logger.WriteLineDebugging ("Call for primary url made " + items[CurPos].title);
				JsonObject PrimaryObject = JsonValue.Parse(PrimaryResponse) as JsonObject;
				JsonObject primarySizes = PrimaryObject["sizes"] as JsonObject;
				JsonArray primarySize = primarySizes["size"] as JsonArray;
				string PrimImageUrl = "";
				string largeImageUrl = "";

				//Loop through and find the desired sizes
				for (int x = 0; x < primarySize.Count; x++) {
					JsonObject sizes = primarySize [x] as JsonObject;

					if ((string)sizes ["label"] == "Large Square") {
						PrimImageUrl = (string)sizes ["source"];
					}
					if((string)sizes ["label"] == "Medium"){
						largeImageUrl = (string)sizes ["source"];
					}
				}
				items [CurPos].primaryUrl = PrimImageUrl;
				items [CurPos].primaryLargeUrl = largeImageUrl;
				Logger.WriteLineDebugging ("Parsed PrimaryUrl of photoset " + items[CurPos].title);

				//Saving new info
				Storage.Add (AppConstants.JalnenorFlickrID + items[CurPos].Id, items[CurPos]);

				return PrimImageUrl;
									
			}
			catch(Exception e){
				Logger.WriteLineDebugging ("FlickrWebService.DownloadRemainingPhotos: " + e);
				return "";
			}
		}

		/// <summary>
		/// Needs photoIDs and photoTitles filled, as getPhotos does. It replaces photoUrls with
		/// each photo's "Medium" source and hands it to DownloadedFilesCache, one getSizes request
		/// per photo in sequence. A set of 30 photos costs 30 API calls plus the downloads.
		/// </summary>
		public PhotoSetData GetPhotoUrls(PhotoSetData records){
			int Count = records.photoIDs.Count;
			records.photoUrls = new ArrayList ();
			//This part gets the actual images
			for (int i=0; i < Count; i++) {
				Logger.WriteLineDebugging ("Making call to download picture " + records.photoTitles[i]);
				//Could do this for each image when loading the images ... but decided to be brave this time
				string GetMediumPhotoUrl = string.Format ("https://api.flickr.com/services/rest/?method=flickr.photos.getSizes&api_key=" + api_key + "&photo_id=" + (string)records.photoIDs[i] + "&format=json&nojsoncallback=1");
				string PhotoResponse = new WebClient().DownloadString(GetMediumPhotoUrl);

				Logger.WriteLineDebugging("Call made");

				JsonObject PhotoSizes = JsonValue.Parse(PhotoResponse) as JsonObject;
				JsonObject sizes = PhotoSizes["sizes"] as JsonObject;
				JsonArray sizeArray =  sizes["size"] as JsonArray;

				//Gets the medium size image for picture on fullscreen
				for (int j=0; j < sizeArray.Count; j++) {
					JsonObject size_details = sizeArray [j] as JsonObject;
					if ((string)size_details ["label"] == "Medium") {
						records.photoUrls.Add ((string)size_details ["source"]);
						break;
					}
				}
				Logger.WriteLineDebugging ("Finshed parsing the response for the picture " + records.photoTitles[i]);
				DownloadedFilesCache.GetOrDownloadFile2 ((string)records.photoUrls[i]);
				Logger.WriteLineDebugging ("Finshed saving the picture " + records.photoTitles[i]);
			}
			return records;
		}

		/// <summary>
		/// Replaces photoDescriptions and ShareUrl from photos.getInfo, one request per photo.
		/// NumOfPhotos caps how many photos are queried, counting from the first, and 0 means all
		/// of them. With 50 IDs, NumOfPhotos 10 gives 10 requests, while 0 or 60 gives 50.
		/// </summary>
		public PhotoSetData GetPhotoDescriptions(PhotoSetData records, int NumOfPhotos){
			int Count = records.photoIDs.Count;
			records.photoDescriptions = new ArrayList ();
			records.ShareUrl = new ArrayList ();
			//Only grab description of some photos for some photosets
			if (NumOfPhotos != 0 && NumOfPhotos < Count) {
				Count = NumOfPhotos;
			}

			for (int i = 0; i < Count; i++) {
				string GetPhotoInfo = string.Format ("https://api.flickr.com/services/rest/?method=flickr.photos.getInfo&api_key=" + api_key + "&photo_id=" + (string)records.photoIDs [i] + "&format=json&nojsoncallback=1");
				string response = new WebClient().DownloadString(GetPhotoInfo);

				JsonObject photoInfo = JsonValue.Parse(response) as JsonObject;
	
				JsonObject photo = photoInfo["photo"] as JsonObject;

				//Get Description
				JsonObject description = photo["description"] as JsonObject;
				records.photoDescriptions.Add((string)description["_content"]);
				Logger.WriteLineDebugging ("description: " + (string)records.photoDescriptions[i]);

				Logger.WriteLineDebugging ("urls");
				JsonObject urls = photo["urls"] as JsonObject;
				Logger.WriteLineDebugging ("url");
				JsonArray url = urls["url"] as JsonArray;
				Logger.WriteLineDebugging ("Switching to object 0");
				// Reuses the photo variable for the first entry of the URL list; its "_content"
				// becomes the share link.
				photo = url[0]as JsonObject;
				string sUrl = (string)photo["_content"];
				Logger.WriteLineDebugging ("_content: " + sUrl);
				records.ShareUrl.Add (sUrl);
				Logger.WriteLineDebugging ("url successfully added");
			}
			return records;
		}

		/// <summary>
		/// Loads the medium image for one photo. The getSizes request runs only when ContainsUrl
		/// returns false for the photo's ID; otherwise the URL already in photoUrls is used. The
		/// download through DownloadedFilesCache happens in both cases.
		/// </summary>
		public void getPhotoAtLocation(PhotoSetData record, int position){
			if (!record.ContainsUrl ((string)record.photoIDs [position])) {
				Logger.WriteLineDebugging ("Making call to download picture " + record.photoTitles [position]);
				//Could do this for each image when loading the images ... but decided to be brave this time
				string GetMediumPhotoUrl = string.Format ("https://api.flickr.com/services/rest/?method=flickr.photos.getSizes&api_key=" + api_key + "&photo_id=" + (string)record.photoIDs [position] + "&format=json&nojsoncallback=1");
				string PhotoResponse = new WebClient ().DownloadString (GetMediumPhotoUrl);
				Logger.WriteLineDebugging ("Call made");

				JsonObject PhotoSizes = JsonValue.Parse (PhotoResponse) as JsonObject;
				JsonObject sizes = PhotoSizes ["sizes"] as JsonObject;
				JsonArray sizeArray = sizes ["size"] as JsonArray;

				//Gets the medium size image for picture on fullscreen
				for (int j = 0; j < sizeArray.Count; j++) {
					JsonObject size_details = sizeArray [j] as JsonObject;
					if ((string)size_details ["label"] == "Medium") {
						// Stores the URL through the record at this position instead of appending,
						// so the index still matches photoIDs.
						record.insertPhotoUrl (position, record, (string)size_details ["source"]);
						break;
					}
				}
				Logger.WriteLineDebugging ("Finshed parsing the response for the picture " + record.photoTitles [position]);
			}
			DownloadedFilesCache.GetOrDownloadFile2 ((string)record.photoUrls [position]);
			Logger.WriteLineDebugging ("Finshed saving the picture " + record.photoTitles [position]);
		}

		/// <summary>
		/// Fetches one photo's description through photos.getInfo and stores it at the given
		/// position. It creates the description list first if it is null, so this can run before
		/// any bulk description load.
		/// </summary>
		public void getDescriptionAtLocation(PhotoSetData record, int position){
			if (record.photoDescriptions == null) {
				record.photoDescriptions = new ArrayList ();
			}
			string GetPhotoInfo = string.Format ("https://api.flickr.com/services/rest/?method=flickr.photos.getInfo&api_key=" + api_key + "&photo_id=" + (string)record.photoIDs [position] + "&format=json&nojsoncallback=1");
			string response = new WebClient().DownloadString(GetPhotoInfo);

			JsonObject photoInfo = JsonValue.Parse(response) as JsonObject;

			JsonObject photo = photoInfo["photo"] as JsonObject;

			//Get Description
			JsonObject description = photo["description"] as JsonObject;
			record.insertPhotoDescription (position, record, (string)description["_content"]);
		}
	}
}
