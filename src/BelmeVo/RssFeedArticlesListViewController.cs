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
    public class RssFeedArticlesListViewController : RssFeedArticlesListViewController2
    {
        public delegate void HideProgressDialogDelegate();
        public delegate void ShowProgressDialogDelegate();
        public delegate void NoParamsFunction();

        public HideProgressDialogDelegate HideProgressDialogEvent;
        public ShowProgressDialogDelegate ShowProgressDialogEvent;
        public NoParamsFunction PopulateTableInView;

        private List<RssItemRecord> _articles;

        public RssFeedArticlesListViewController(FeedDefinition feedDefIn) : base(feedDefIn)
        {
        }

        public List<RssItemRecord> Articles
        {
            get { return _articles; }
        }

        /// <summary>
        /// Cached articles younger than MinutesBetweenFeedDownloads are shown at once; otherwise
        /// the feed is downloaded on the thread pool.
        /// </summary>
        public void RetrieveRecords()
        {
            _articles = GetDataFromCache();
            TimeSpan diff = DateTime.Now.Subtract(DataAccessor2.GetLastUpdated(RssFeedDef.Key));
            if (_articles != null && _articles.Count > 0 && diff.TotalMinutes < MinutesBetweenFeedDownloads)
            {
                PopulateTableInView();
            }
            else
            {
                ShowProgressDialogEvent();
                ThreadPool.QueueUserWorkItem(RetrieveRecordsWorker);
            }
        }

        private void RetrieveRecordsWorker(object state)
        {
            try
            {
                List<RssItemRecord> downloaded = GetDataFromServerNew();
                if (downloaded != null && downloaded.Count > 0)
                {
                    _articles = downloaded;
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            HideProgressDialogEvent();
            PopulateTableInView();
        }
    }
}
