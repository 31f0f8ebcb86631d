using System;
using System.Collections.Generic;
using System.Threading;
using MediaKit;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    /// <summary>
    /// Loads one feed's articles for a list screen: from the cache when it is fresh, otherwise
    /// downloaded on a pool thread between the show and hide progress events; PopulateTableInView
    /// is called when Articles is ready.
    /// </summary>
    public class RssFeedArticlesListViewController
    {
        public delegate void HideProgessDialogDelegate();
        public delegate void ShowProgessDialogDelegate();
        public delegate void NoParamsFunction();

        public HideProgessDialogDelegate HideProgessDialogEvent;
        public ShowProgessDialogDelegate ShowProgessDialogEvent;
        public NoParamsFunction PopulateTableInView;

        private FeedDefinition _feed;
        private RssFeedDefinition _rssFeedDef;
        private List<RssItemRecord> _articles;

        private int _minutesBetweenFeedDownloads = Settings.MinutesBetweenFeedDownloads;
        public RssFeedArticlesListViewController(FeedDefinition feedDefIn)
        {
            _feed = feedDefIn;
        }

        public FeedDefinition Feed
        {
            get { return _feed; }
        }

        public List<RssItemRecord> Articles
        {
            get { return _articles; }
        }

        private RssFeedDefinition RssFeedDef
        {
            get
            {
                if (_rssFeedDef == null)
                {
                    if (_feed != null)
                    {
                        _rssFeedDef = new RssFeedDefinition(_feed.Title, _feed.Url);
                        _rssFeedDef.UsesInternalXmlFile = _feed.UsesInternalXmlFile;
                    }
                    else
                    {
                        Logger.WriteLine("ERROR: RssFeedArticlesListViewController.RssFeedDef;  The _feed object is NULL.");
                    }
                }

                return _rssFeedDef;
            }
        }

        /// <summary>
        /// Cached articles younger than MinutesBetweenFeedDownloads are shown at once; otherwise
        /// the feed is downloaded on the thread pool.
        /// </summary>
        public void RetrieveRecords()
        {
            _articles = DataAccessor2.GetCachedRssFeedArticles(this.RssFeedDef);
            TimeSpan diff = DateTime.Now.Subtract(DataAccessor2.GetLastUpdated(RssFeedDef.Key));
            if (_articles != null && _articles.Count > 0 && diff.TotalMinutes < MinutesBetweenFeedDownloads)
            {
                PopulateTableInView();
            }
            else
            {
                ShowProgessDialogEvent();
                ThreadPool.QueueUserWorkItem(RetrieveRecordsWorker);
            }
        }

        private void RetrieveRecordsWorker(object state)
        {
            try
            {
                List<RssItemRecord> downloaded = DataAccessor2.DownloadRssFeedGenericForceUpdate(this.RssFeedDef);
                if (downloaded != null && downloaded.Count > 0)
                {
                    _articles = downloaded;
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            HideProgessDialogEvent();
            PopulateTableInView();
        }

        public int MinutesBetweenFeedDownloads
        {
            get { return _minutesBetweenFeedDownloads; }
            set { _minutesBetweenFeedDownloads = value; }
        }
    }
}
