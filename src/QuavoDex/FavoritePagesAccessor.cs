/*
 * Keeps the user's favorite pages as one list under the fixed key "FavoritePages" in
 * EmbassyPagesAccessor's cache. Each change reads the whole list, edits it and writes it back
 * without a life span. Pages are matched by FeedUrl. _lastUpdated, read through LastModified,
 * records when the list was last changed in this process. The static Changed and menuFavorites
 * flags are shared by all callers and reset by the constructor.
 */
using System;
using System.Collections.Generic;
using Brirorex.Mobile.Framework;

namespace QuavoDex
{
    public class FavoritePagesAccessor
    {
        /// <summary>
        /// The flags are static, so creating an instance resets them for every caller.
        /// </summary>
        public FavoritePagesAccessor()
        {

            Changed = false;
            menuFavorites = false;
        }

        /// <summary>
        /// Returns null, not an empty list, when nothing is stored or the stored value has another
        /// type.
        /// </summary>
        public static List<EmbassyPageRecord> GetPages()
        {
            List<EmbassyPageRecord> cachedData = GetRecordsInCache();

            if (cachedData != null)
            {
                return cachedData;
            }

            return null;
        }
    
        public static bool menuFavorites { get; set; }

        public static bool Changed { get; set; }

        static List<EmbassyPageRecord> GetRecordsInCache()
        {
            // Expiry is ignored, so a list written by AddSoExpires is still returned after its
            // life span.
            object values = EmbassyPagesAccessor._cache.GetValueEvenIfExpired(CacheKey);

            if (values != null && values is List<EmbassyPageRecord>)
            {
                return (List<EmbassyPageRecord>)values;
            }

            return null;
        }

        public static bool HasPages()
        {
            List<EmbassyPageRecord> pages = GetPages();
            if (pages == null)
            {
                return false;
            }

            return pages.Count > 0;
        }

        /// <summary>
        /// Stays DateTime.MinValue until the first AddPage or RemovePage call since the process
        /// started.
        /// </summary>
        public static DateTime LastModified
        {
            get
            {
                return _lastUpdated;
            }
        }

        /// <summary>
        /// No check is made for an existing page with the same FeedUrl, so ContainsPage can be
        /// called first to avoid a second entry.
        /// </summary>
        public static void AddPage(EmbassyPageRecord pageIn)
        {
            List<EmbassyPageRecord> cachedData = GetRecordsInCache();
            if (cachedData == null)
            {
                cachedData = new List<EmbassyPageRecord>();
            }

            cachedData.Add(pageIn);
            EmbassyPagesAccessor._cache.Add(CacheKey, cachedData);

            _lastUpdated = DateTime.Now;
        }

        /// <summary>
        /// Removes only the first record whose FeedUrl matches. The timestamp is updated even when
        /// no record matches, but not when no list is stored.
        /// </summary>
        public static void RemovePage(EmbassyPageRecord pageIn)
        {
            List<EmbassyPageRecord> cachedData = GetRecordsInCache();
            if (cachedData == null)
            {
                return;
            }

            int itemIndex = -1;
            int indexCounter = 0;
            foreach (EmbassyPageRecord currRecord in cachedData)
            {
                if (currRecord.FeedUrl == pageIn.FeedUrl)
                {
                    itemIndex = indexCounter;
                    break;
                }
                indexCounter++;
            }

            if (itemIndex >= 0)
            {
                cachedData.RemoveAt(itemIndex);
                EmbassyPagesAccessor._cache.Add(CacheKey, cachedData);
            }

            _lastUpdated = DateTime.Now;
        }

        public static bool ContainsPage(EmbassyPageRecord pageIn)
        {
            List<EmbassyPageRecord> cachedData = GetRecordsInCache();
            if (cachedData == null)
            {
                return false;
            }

            foreach (EmbassyPageRecord currRecord in cachedData)
            {
                if (currRecord.FeedUrl == pageIn.FeedUrl)
                {
                    return true;
                }
            }

            return false;
        }

        static string CacheKey
        {
            get
            {
                return "FavoritePages";
            }
        }

        static DateTime _lastUpdated = DateTime.MinValue;

        /// <summary>
        /// Writes the sample pages with the settings life span, and only when there is at least
        /// one.
        /// </summary>
        static List<EmbassyPageRecord> GetTestPages()
        {
            try
            {
                List<EmbassyPageRecord> downloadedRecords = GetTestPagesRaw();
                if (downloadedRecords != null && downloadedRecords.Count > 0)
                {
                    EmbassyPagesAccessor._cache.AddSoExpires(CacheKey, downloadedRecords);
                }



                return downloadedRecords;
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
                return null;
            }
        }

        /// <summary>
        /// Builds three fixed sample pages with IDs "0", "1" and "2", all in the "Favorites"
        /// category.
        /// </summary>
        static List<EmbassyPageRecord> GetTestPagesRaw()
        {
            List<EmbassyPageRecord> records = new List<EmbassyPageRecord>();
            records.Add(new EmbassyPageRecord()
            {
                Title = "Press Releases",
                Category = "Favorites",
                ID = "0",
                FeedUrl = "http://www.feeds.example/_layouts/mdmrssfeeds/SpGenSearchRssPage.aspx?config=tnsw/RssConfigFiles/PressReleasesSearchRssFeedConfig2.xml",
                PageType = EmbassyPageRecord.ePageType.FeedPage,
                FeedType = EmbassyPageRecord.eFeedType.Blog,
                ShowArticleTitle = true,
                IconId = "press_release"
            });

            records.Add(new EmbassyPageRecord()
            {
                Title = "Feeds.example Photos",
                Category = "Favorites",
                ID = "1",
                FeedUrl = "http://www.feeds.example/_layouts/mdmrssfeeds/SpGenSearchRssPage.aspx?config=tnsw/RssConfigFiles/PhotosSearchRssFeedConfig2.xml",
                PageType = EmbassyPageRecord.ePageType.FeedPage,
                FeedType = EmbassyPageRecord.eFeedType.Blog,
                IconId = "photos"

            });

           

            records.Add(new EmbassyPageRecord()
            {
                Title = "YouTube",
                Category = "Favorites",
                ID = "2",
                FeedUrl = "http://gdata.youtube.com/feeds/mobile/users/sampleunit/uploads?orderby=updated&alt=rss&v=2&client=ytapi-youtube-rss-redirect",
                PageType = EmbassyPageRecord.ePageType.FeedPage,
                FeedType = EmbassyPageRecord.eFeedType.Youtube,
                IconId = "videos"

            });

            return records;
        }
    }
}
