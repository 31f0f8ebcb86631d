/*
 * Shows a Flickr photo set or a feed as a tappable grid and keeps the downloaded data in a
 * file-backed cache. FlickrPhotoDetailInfoAccessor first looks in PersistentCache2 under the key
 * UserId plus set id, and goes to FlickrWebService only when the cached set lacks URLs or
 * descriptions; it stores each usable result and fetches every photo URL through
 * DownloadedFilesCache. FlickrGridListPage inflates its layout and builds a FeedDefinition from
 * the page record. It then fills _articles, synchronously from the controller's cache or on a
 * thread-pool thread from the server behind a progress dialog. PopulateListView then copies
 * _articles into the adapter on the UI thread. The click handler reads _articles by grid position
 * and opens the gallery activity.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Views;
using Android.App;
using Android.Widget;
using MediaKit;
using Brirorex.Mobile.Framework;
using QuavoDex;

namespace BelmeVo
{
    internal class FlickrPhotoDetailInfoAccessor
    {
        /// <summary>
        /// Static, so every accessor instance reads and writes the same file cache; photo-set
        /// entries are keyed by UserId followed by the set id.
        /// </summary>
        private static PersistentCache2 _cache = new PersistentCache2();

        /// <summary>
        /// Static like UserId, so constructing any accessor replaces the key and user seen by every
        /// other instance.
        /// </summary>
        private static String api_key = "";
        private static String UserId = "";
        
        public FlickrPhotoDetailInfoAccessor(String apiKey, String userID)
        {
            api_key = apiKey;
            UserId = userID;
        }

    	/// <summary>
    	/// Returns the cached set when it already has both photoUrls and photoDescriptions, even if
    	/// that entry has expired. Otherwise it makes sure photoIDs are loaded and hands the set to
    	/// GetRecordsFromFlickr. That call can return null or throw FormatException.
    	/// </summary>
    	public PhotoSetData GetPhotoDetailInfo(String photoSetID, int NumOfPhotos)
        {
            PhotoSetData photoSet = GetRecordsFromCache(photoSetID, NumOfPhotos);
    		
            if ((null != photoSet) && null != photoSet.photoUrls && null != photoSet.photoDescriptions)
            { 
            	return photoSet;
            }
    		
            // A set with no cached entry, or cached without its photos, first gets its first page
            // of photos, which the lookups below start from.
            if (null == photoSet || null == photoSet.photoIDs)
            {
                // A cached entry that has no IDs is reused here, so its existing fields go into
                // getPhotos; without an entry, only the Id is set.
                photoSet = new FlickrWebService(api_key).getPhotos(photoSet ?? new PhotoSetData { Id = photoSetID }, NumOfPhotos, 1);
            }
            return GetRecordsFromFlickr(photoSet, NumOfPhotos);
        }
      
        /// <summary>
        /// NumOfPhotos plays no part in the lookup. The result is null when the cache is disabled,
        /// the file is missing or it cannot be read.
        /// </summary>
        public PhotoSetData GetRecordsFromCache(String photoSetID, int NumOfPhotos)
        {
            return (PhotoSetData)_cache.GetValueEvenIfExpired(UserId + photoSetID);
        }

        /// <summary>
        /// Throws FormatException when the API key or set Id is empty or NumOfPhotos is negative,
        /// and logs the values first. When the inputs pass but the download is unusable, it returns
        /// null.
        /// </summary>
        PhotoSetData GetRecordsFromFlickr(PhotoSetData records, int NumOfPhotos)
        {
            if (api_key != "" && records.Id != "" && NumOfPhotos >= 0)
    		{
                PhotoSetData photoSet = DownloadPhotoSet(records, NumOfPhotos);
    			
                // A set is cached only when stat is not "fail" and it has at least one description
                // and one URL. Cache.Add deletes any older entry under the same key before
                // writing.
                if (null != photoSet && photoSet.stat != "fail" && photoSet.photoDescriptions.Count != 0 && photoSet.photoUrls.Count != 0)
                {
                    _cache.Add(UserId + photoSet.Id, photoSet);
    			
    				// Each photo URL goes through DownloadedFilesCache before the set is returned,
    				// so this loop runs on the caller's thread.
    				for(int i=0; i<photoSet.photoUrls.Count; i++)
    				{
    					DownloadedFilesCache.GetOrDownloadFile2((String)photoSet.photoUrls[i]);
    				}
    				
                    return photoSet;
                }
    		}
            else
    		{
                Logger.WriteLineDebugging ("records.Id " + records.Id + " NumOfPhotos " + NumOfPhotos);
                throw new FormatException();
    		}

           return null;
        }

        PhotoSetData DownloadPhotoSet(PhotoSetData records, int NumOfPhotos)
        {
            FlickrWebService service = new FlickrWebService(api_key);
            PhotoSetData ps = new PhotoSetData();
    		
            // URLs are fetched again when there are none or when fewer URLs than IDs are held; for
            // example 12 IDs with 8 URLs refetches. In the second case, photoIDs must be non-null.
            if (null == records.photoUrls || (null != records.photoUrls && records.photoUrls.Count < records.photoIDs.Count))
    		{
                Logger.WriteLineDebugging ("Calling for the photoUrls");
                if (null != records.photoUrls)
                {
                    // The partial URL list is emptied before the same object is passed to
                    // GetPhotoUrls.
                    records.photoUrls.Clear();
                }
    			
                ps = service.GetPhotoUrls(records);
                // Descriptions are requested on the object that GetPhotoUrls returned, not on the
                // one passed in.
                ps = service.GetPhotoDescriptions(ps, 0);
                
                return ps;
    		}
            else
    		{
                // URLs are already complete here, so only descriptions are requested.
                ps = service.GetPhotoDescriptions(records, 0);
                Logger.WriteLineDebugging ("Did not call for the photoUrls");
                return ps;
    		}
    	}

        /// <summary>
        /// Always requests the description at position. It requests the photo only when the set has
        /// no URL for that position's ID, so position must be a valid index into photoIDs.
        /// </summary>
        public void downloadPhotoAndDescription(PhotoSetData record, int position)
        {
            FlickrWebService service = new FlickrWebService(api_key);
            
            service.getDescriptionAtLocation(record, position);
            
            if (!record.ContainsUrl((String)record.photoIDs[position]))
            {
                service.getPhotoAtLocation(record, position);
            }
    	}

    }

    public class FlickrGridListPage : RelativeLayout, IContentPage
    {
       /// <summary>
       /// Built over the list that _articles held during Initialize. Later data reaches it only
       /// through Add in PopulateListView, so replacing _articles does not change it.
       /// </summary>
       protected ImagesGridViewAdapter3 _listAdapter;
        private EmbassyPageRecord _pageDef;
        private FeedDefinition _feedDef;
        private Android.App.ProgressDialog _progressDlg;
        /// <summary>
        /// Created on first use through DataWrapper.
        /// </summary>
        private RssFeedArticlesListViewController2 _dataWrapper;

        protected EmbassyPageRecord PageDef
        {
            get { return _pageDef; }
        }

        protected FeedDefinition FeedDef
        {
            get { return _feedDef; }
        }

        /// <summary>
        /// PageDefinitionRecord implementation of IContentPage.
        /// </summary>
        public EmbassyPageRecord PageDefinitionRecord
        {
            get { return _pageDef;  }
        }

        /// <summary>
        /// Replaced by each load and read by PopulateListView and by the click handler, which
        /// indexes it by grid position.
        /// </summary>
        List<RssItemRecord> _articles = new List<RssItemRecord>();


        public FlickrGridListPage(Context context, EmbassyPageRecord page) :
            base(context)
        {
           
            Initialize(page);
        }


        /// <summary>
        /// Inflates the layout into this view before anything else. Any exception, including one
        /// from a null page, is logged, and the page is left without data.
        /// </summary>
        void Initialize(EmbassyPageRecord page)
        {
            LayoutInflater inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            inflater.Inflate(Resource.Layout.FlickrMediaKitPage, this);

            try
        	{

                Logger.WriteLineDebugging("FlickrGridListPage - Initialize == " + page.Title);
                _pageDef = page;
                if (_pageDef != null)
                {
                    TextView pageTitle_View = FindViewById<TextView>(Resource.Id.MediaKitPage_Title);
                    if (pageTitle_View != null)
                    {
                        pageTitle_View.Text = _pageDef.Title;
                    }

                    Android.Widget.GridView listView = FindViewById<Android.Widget.GridView>(Resource.Id.GenFeedGrid_GridView);
                    if (listView == null)
                    {
                        // Returning here leaves _listAdapter null and starts no load.
                        Logger.WriteLine("ERROR - The ListView was not found in FlickrGridListPage.Initialize()");
                        return;
                    }

                    _listAdapter = new ImagesGridViewAdapter3(Context, Resource.Layout.FlickrMediaKitPage_Grid_Item, _articles);    

                    listView.Adapter = _listAdapter;
                    listView.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(listView_ItemClick);

                    // HideTitle is the inverse of ShowArticleTitle. This must be set before
                    // LoadListView, because DataWrapper reads FeedDef the first time it builds its
                    // controller.
                    _feedDef = new FeedDefinition() { Title = _pageDef.Title, Url = _pageDef.FeedUrl, Group = _pageDef.Category, HideTitle = !_pageDef.ShowArticleTitle, Type = EmbassyPageToFeedPageConversion.GetFeedType(_pageDef.FeedType) };

                    // Passing false lets cached articles be used when they exist.
                    LoadListView(false);
                }

            }
            catch(Exception exc)
            {
            	Logger.LogException(exc);
            }
        }

       protected override void OnLayout(bool changed, int l, int t, int r, int b)
       {
           base.OnLayout(changed, l, t, r, b);

           // Reads _pageDef.Title on every layout pass.
           Logger.WriteLineDebugging("FlickrGridListPage - OnLayout. - " + changed.ToString() + _pageDef.Title);   
       }

       protected override void OnWindowVisibilityChanged(ViewStates visibility)
       {   
           base.OnWindowVisibilityChanged(visibility);
           Logger.WriteLineDebugging("FlickrGridListPage - OnWindowVisibilityChanged.- " + visibility.ToString() + " -- " + _pageDef.Title);
       }

       public override void OnWindowFocusChanged(bool hasWindowFocus)
       {
           base.OnWindowFocusChanged(hasWindowFocus);
           Logger.WriteLineDebugging("FlickrGridListPage - OnWindowFocusChanged.- " + hasWindowFocus.ToString() + " -- " + _pageDef.Title);
       }

        void LoadListView(bool forceRefresh)
        {
            try
            {
                // A forced refresh or an empty cache goes to the server; the dialog is dismissed
                // by PopulateListView.
                if (forceRefresh || !DataWrapper.HasDataInCache)
                {

                    Logger.WriteLineDebugging("FlickrGridListPage.LoadListView() - There are NOT pages in the cache. == " + _pageDef.Title);


                    // The dialog is shown on the calling UI thread before the work is queued. It
                    // is stored so that PopulateListView can close it.
                    _progressDlg = Android.App.ProgressDialog.Show(Context, "", Context.GetString(Resource.String.LOADING),
                            true);

                    // The method group binds to the LoadListView(object) overload, which matches
                    // WaitCallback.
                    ThreadPool.QueueUserWorkItem(LoadListView);
                }
                else
                {

                    Logger.WriteLineDebugging("FlickrGridListPage.LoadListView() - There are pages in the cache. == " + _pageDef.Title);


                    // The cache path loads and populates on the calling thread, with no dialog.
                    _articles = DataWrapper.GetDataFromCache();
                    Logger.WriteLineDebugging("FlickrGridListPage.LoadListView() - GetDataFromCache() complete.");

                    PopulateListView();
                    Logger.WriteLineDebugging("FlickrGridListPage.LoadListView() - PopulateListView() complete.");

                }

            }
            catch (System.Exception exc)
            {
                System.Console.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Created once from FeedDef at first access, so later changes to _feedDef are not seen by
        /// the controller.
        /// </summary>
        RssFeedArticlesListViewController2 DataWrapper
        {
            get
            {
                if (_dataWrapper == null)
                {
                    _dataWrapper = new RssFeedArticlesListViewController2 (FeedDef);
                }
                return _dataWrapper;
            }
        }
            
        /// <summary>
        /// Runs on a thread-pool thread and replaces _articles, which may be null, with the server
        /// result. It then posts PopulateListView to the UI thread, so Context must be an Activity.
        /// </summary>
        void LoadListView(object state)
        {
           try
            {
              // Turns on debug logging for the whole process.
              Logger.DebugLoggingOn = true;
              Logger.WriteLineDebugging("FlickrGridListPage - LoadListView == " + _pageDef.Title);
              _articles = DataWrapper.GetDataFromServer();
              if (_articles == null || _articles.Count == 0)
              {
                Logger.WriteLineDebugging("FlickrGridListPage - LoadListView - Failed to download articles for feed = " + _feedDef.Title);
              }
              else
              {
                Logger.WriteLineDebugging(string.Format("FlickrGridListPage - LoadListView - Articles for feed were loaded successfully; count = {0} Title = '{1}'", _articles.Count.ToString(), _feedDef.Title));
              }

              ((Activity)Context).RunOnUiThread(PopulateListView);
            }
            catch (Exception exc)
            {
              Logger.LogException(exc);
              // Posted on a failure too, so the progress dialog is dismissed.
              ((Activity)Context).RunOnUiThread(PopulateListView);
            }
        }


        /// <summary>
        /// Must run on the UI thread. Articles are added only when the adapter count differs from
        /// the list count; for example, an empty adapter and 20 articles adds 20 rows, while equal
        /// counts add nothing even if the contents differ.
        /// </summary>
        void PopulateListView()
        {
           try
           {
               Logger.WriteLineDebugging("FlickrGridListPage - PopulateListView == " + _pageDef.Title);

               Android.Widget.GridView listView = FindViewById<Android.Widget.GridView>(Resource.Id.GenFeedGrid_GridView);
               if (listView != null && _articles != null)
               {
                   if (_listAdapter.Count != _articles.Count)
                   {
                       Logger.WriteLineDebugging("FlickrGridListPage - PopulateListView - Updating Required");
                       foreach (RssItemRecord article in _articles)
                       {
                           _listAdapter.Add(article);
                       }
                       _listAdapter.NotifyDataSetChanged();
                   }
                   else
                   {
                       Logger.WriteLineDebugging("FlickrGridListPage - PopulateListView - Updating NOT Required");
                   }
               }

               // Cleared after dismissing, so a later call made without a dialog does not touch
               // the old one.
               if (_progressDlg != null)
               {
                   _progressDlg.Dismiss();
                   _progressDlg = null;
               }
           }
               catch (Exception exc)
           {
               Logger.LogException(exc);
           }
           
        }

        protected virtual int GetRowLayoutId()
        {
            return Resource.Layout.GenFeeItemRow;
        }

        /// <summary>
        /// The position indexes _articles as it is now; an index outside the list is caught and
        /// logged.
        /// </summary>
        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs args)
        {
            try
            {
                object clickedItem = _articles[args.Position];
                if (clickedItem != null)
                {
                    RssItemRecord article = (RssItemRecord)clickedItem;

                    HandleFeedArticleClicked(article, args); 
                }
                    
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
            }
        } 

        /// <summary>
        /// Virtual, so subclasses can replace the navigation. The base version passes the page ID
        /// and the clicked position as the extras "FeedPage_Id" and "Article_Index".
        /// </summary>
        protected virtual void HandleFeedArticleClicked(RssItemRecord itemRecord, AdapterView.ItemClickEventArgs args)
        {
            if (itemRecord != null)
            {
                Android.Content.Intent nextScreen = new Intent(Context, typeof(ArticleDetailsPagesGalleryActivity));
                nextScreen.PutExtra("FeedPage_Id", _pageDef.ID);
                nextScreen.PutExtra("Article_Index", args.Position);
                Context.StartActivity(nextScreen);
            }

        }
    }
}
