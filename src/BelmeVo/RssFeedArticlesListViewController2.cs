/*
 * Wraps one FeedDefinition to load its RSS articles through DataAccessor2. The RssFeedDefinition
 * is built lazily from the feed's title, URL and internal-file flag, then reused for every call.
 * Cached articles are read once and kept. Server calls either download normally or force an
 * update. RefreshDataFromServerIfNeeded runs the forced download on the thread pool, but only when
 * the feed's last update is at least MinutesBetweenFeedDownloads old.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MediaKit;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    public class RssFeedArticlesListViewController2
    {
        private FeedDefinition _feed;
        private RssFeedDefinition _rssFeedDef;
        private List<RssItemRecord> _cachedArticles;



        /// <summary>
        /// Starts from Settings when the controller is created; the setter can override it per
        /// instance.
        /// </summary>
        private int _minutesBetweenFeedDownloads = Settings.MinutesBetweenFeedDownloads;
        public RssFeedArticlesListViewController2(FeedDefinition feedDefIn)
        {
            _feed = feedDefIn;
        }

        public FeedDefinition Feed
        {
            get { return _feed; }
        }

        protected RssFeedDefinition RssFeedDef
        {
            get
            {
                // If _feed is null, the error is logged and null is returned, and the build is
                // tried again on each access.
                if (_rssFeedDef == null)
                {
                    if (_feed != null)
                    {
                        _rssFeedDef = new RssFeedDefinition(_feed.Title, _feed.Url);
                        _rssFeedDef.UsesInternalXmlFile = _feed.UsesInternalXmlFile;
                    }
                    else
                    {
                        Logger.WriteLine("ERROR: RssFeedArticlesTableViewDataStore.getRssFeedDef();  The _feed object is NULL.");
                    }
                }

                return _rssFeedDef;

            }
        }

        public bool HasDataInCache
        {
            get
            {
                List<RssItemRecord> dataFromCache = this.GetDataFromCache();
                return ((dataFromCache != null) && (dataFromCache.Count > 0));
            }
        }

        public List<RssItemRecord> GetDataFromCache()
        {
            // Only a null result is re-read; once a list is held, later changes to the cache are
            // not seen by this controller.
            if (_cachedArticles == null)
            {
                _cachedArticles = DataAccessor2.GetCachedRssFeedArticles(this.RssFeedDef);
            }

            return _cachedArticles;
        }

        public List<RssItemRecord> GetDataFromServer()
        {
            return DataAccessor2.DownloadRssFeedGeneric(this.RssFeedDef);
        }

        public List<RssItemRecord> GetDataFromServerNew()
        {
            return DataAccessor2.DownloadRssFeedGenericForceUpdate(this.RssFeedDef);
        }

        public void RefreshDataFromServerIfNeeded()
        {
            ThreadPool.QueueUserWorkItem(RefreshDataFromServerIfNeededWorker);
        }

        /// <summary>
        /// Runs on a pool thread and ignores the download's result. Example: with 30 minutes set
        /// and a last update 45 minutes ago, 45 &gt;= 30 and a forced download runs; at 10 minutes
        /// nothing happens.
        /// </summary>
        private void RefreshDataFromServerIfNeededWorker(object state)
        {
            DateTime lastUpdated = DataAccessor2.GetLastUpdated(RssFeedDef.Key);
            // Both DateTime.Now and the stored time are taken as local time for the difference.
            TimeSpan diff = DateTime.Now.Subtract(lastUpdated);
            if (diff.TotalMinutes >= MinutesBetweenFeedDownloads)
            {
                DataAccessor2.DownloadRssFeedGenericForceUpdate(this.RssFeedDef);
            }
        }
        public int MinutesBetweenFeedDownloads
        {
            get { return _minutesBetweenFeedDownloads; }
            set { _minutesBetweenFeedDownloads = value; }
        }
    }
}
