/*
 * Gives a lazily built, cached list of feed definitions and lookups over it, leaving only the
 * building of the list to subclasses through BuildFeedsList. Each public query runs
 * InitializeIfRequired first, so the build happens once, on first use. The group list is derived
 * from the feeds on its first request and then cached too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brirorex.Mobile.Framework;

namespace MediaKit
{
    public abstract class BaseFeedListModel : IFeedListModel
    {
        protected bool _isInitialized = false;
        protected List<FeedDefinition> _feeds;
        protected List<string> _groups;

        protected abstract List<FeedDefinition> BuildFeedsList();

        public BaseFeedListModel()
        {
        }

        #region IFeedListModel Members

        /// <summary>
        /// Group names are computed once from the feeds with duplicates removed, and later changes
        /// to _feeds are not reflected while _groups stays set.
        /// </summary>
        public List<string> GetGroups()
        {
            InitializeIfRequired();
            if (_groups != null)
            {
                return _groups;
            }

            _groups = _feeds.Select(f => f.Group).Distinct().ToList();
            return _groups;
        }

        public List<FeedDefinition> GetFeeds()
        {
            InitializeIfRequired();
            // Returns the cached list itself, so changes a caller makes are seen by every later
            // query.
            return _feeds;
        }

        public List<FeedDefinition> GetFeedsInGroup(string group)
        {
            InitializeIfRequired();
            List<FeedDefinition> feedsInGroup = new List<FeedDefinition>();
            for (int n = 0; n < _feeds.Count; n++)
            {
                if (_feeds[n].Group == group)
                {
                    feedsInGroup.Add(_feeds[n]);
                }
            }
            return feedsInGroup;
        }

        /// <summary>
        /// The match is on a substring, so a parent title "Tech" also matches a comments feed
        /// titled "FinTech Comments", and the first BlogComments feed in list order wins.
        /// </summary>
        public FeedDefinition FindCommentsFeed(string parentFeedTitle)
        {
            List<FeedDefinition> feeds = GetFeeds();
            if (feeds == null)
            {
                return null;
            }
            foreach (FeedDefinition record in feeds)
            {
                if (record.Type == FeedDefinition.eFeedType.BlogComments && record.Title.Contains(parentFeedTitle))
                {
                    return record;
                }
            }
            return null;
        }

        public FeedDefinition FindFeedByTitle(string title)
        {
            List<FeedDefinition> feeds = GetFeeds();
            if (feeds == null)
            {
                return null;
            }
            foreach (FeedDefinition record in feeds)
            {
                if (record.Title == title)
                {
                    return record;
                }
            }
            return null;
        }
        #endregion

        protected void InitializeIfRequired()
        {
            if (_isInitialized)
            {
                return;
            }
            // _isInitialized is set only after BuildFeedsList returns, so if the build throws, it
            // is tried again on the next query.
            _feeds = BuildFeedsList();
            _isInitialized = true;
        }
    }
}
