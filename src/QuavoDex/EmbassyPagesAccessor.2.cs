using System;
using System.Collections.Generic;
using Brirorex.Mobile.Framework;

namespace QuavoDex
{
    /// <summary>
    /// Class with the sole purpose of retrieving Page objects from the MDMMediaKit web service
    /// </summary>

    public class EmbassyPagesAccessor
    {
        /// <summary>
        /// Public because FavoritePagesAccessor keeps its list in this same cache.
        /// </summary>
        public static PersistentCache2 _cache = new PersistentCache2();

        public EmbassyPagesAccessor()
        {

            Changed = false;
            menuHome = false;
            menuFavorites = false;
        }
        /// <summary>
        /// A cached list is used, even when expired, before any download; countryCode is used as
        /// part of the key.
        /// </summary>
        public static List<EmbassyPageRecord> GetEmbassyPages(string embassyId, string countryCode)
        {
            List<EmbassyPageRecord> cachedData = GetRecordsInCache(embassyId, countryCode);

            if (cachedData != null)
            {
                return cachedData;
            }

            return GetRecordsFromServer(embassyId, countryCode);
        }
    
        public static List<EmbassyPageRecord> GetEmbassyPagesFresh(string embassyId, string countryCode)
        {
			// ClearCache is called before the download; if the download fails,
			// SelectedEmbassyPages.RefreshPages keeps its old in-memory pages.
			ClearCache();
            return GetRecordsFromServer(embassyId, countryCode);
        }

        public static bool menuHome { get; set; }

        public static bool menuFavorites { get; set; }

        public static bool Changed { get; set; }

        public static List<EmbassyPageRecord> GetRecordsInCache(string embassyId, string countryCode)
        {
            object values = _cache.GetValueEvenIfExpired(GetCacheKey(embassyId, countryCode));
            // A cached empty list counts as a miss, so an empty result leads to a new download.
            if (values != null && values is List<EmbassyPageRecord> && ((List<EmbassyPageRecord>)values).Count > 0)
            {
                return (List<EmbassyPageRecord>)values;
            }

            return null;
        }

        static List<EmbassyPageRecord> GetRecordsFromServer(string embassyId, string countryCode)
        {
            List<EmbassyPageRecord> retVal = DownloadRecords(embassyId, countryCode);
            // Null or empty downloads are not cached, so the next call tries the server again.
            if (retVal != null && retVal.Count > 0)
            {
                _cache.AddSoExpires(GetCacheKey(embassyId, countryCode), retVal);
            }

            return retVal;
        }

        /// <summary>
        /// An example key is "PagesForEmbassy/&lt;embassyId&gt;/en"; it is hashed into a file name
        /// by PersistentCache2.
        /// </summary>
        static string GetCacheKey(string embassyId, string countryCode)
        {
            return "PagesForEmbassy/" + embassyId + "/" + countryCode;
        }

        static List<EmbassyPageRecord> GetTestPages()
        {
            try
            {
                List<EmbassyPageRecord> downloadedRecords = GetTestPagesRaw();
                if (downloadedRecords != null && downloadedRecords.Count > 0)
                {
                    _cache.AddSoExpires(GetCacheKey("212BF21D-C205-4ED7-A3BB-171B51F4F515", "en"), downloadedRecords);
                }



                return downloadedRecords;
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
                return null;
            }
        }

        static List<EmbassyPageRecord> GetTestPagesRaw()
        {
            List<EmbassyPageRecord> records = new List<EmbassyPageRecord>();
            records.Add(new EmbassyPageRecord()
            {
                Title = "Leadership",
                Category = "Multimedia",
                ID = "0",
                FeedUrl = "http://www.feeds.example/_layouts/mdmrssfeeds/SpGenSearchRssPage.aspx?config=cdmc/RssConfigFiles/WorldTrendsSearchRssFeedConfig.xml",
                PageType = EmbassyPageRecord.ePageType.FeedPage,
                FeedType = EmbassyPageRecord.eFeedType.Youtube,
                ShowArticleTitle = true
            });

            records.Add(new EmbassyPageRecord()
            {
                Title = "ASCO NYC",
                Category = "Multimedia",
                ID = "1",
                FeedUrl = "http://www.youtube.com/rss/user/sampleevents/videos.rss",
                PageType = EmbassyPageRecord.ePageType.FeedPage,
                FeedType = EmbassyPageRecord.eFeedType.Youtube,
                IconId = "leadership_icon"

            });

            records.Add(new EmbassyPageRecord()
            {
                Title = "ASCO NYC2",
                Category = "Multimedia",
                ID = "2",
                FeedUrl = "http://www.youtube.com/rss/samplechannel/featured.rss",
                PageType = EmbassyPageRecord.ePageType.FeedPage,
                FeedType = EmbassyPageRecord.eFeedType.Youtube,
                IconId = "leadership_icon"

            });

            records.Add(new EmbassyPageRecord()
            {
                Title = "Leadership3",
                Category = "Multimedia",
                ID = "3",
                FeedUrl = "http://www.youtube.com/rss/user/sampleinstitute/videos.rss",
                PageType = EmbassyPageRecord.ePageType.FeedPage,
                FeedType = EmbassyPageRecord.eFeedType.Youtube,
                IconId = "leadership_icon"

            });

            records.Add(new EmbassyPageRecord()
            {
                Title = "Leadership3",
                Category = "Multimedia",
                ID = "4",
                FeedUrl = "http://www.youtube.com/rss/user/sampleinstitute/videos.rss",
                PageType = EmbassyPageRecord.ePageType.FeedPage,
                FeedType = EmbassyPageRecord.eFeedType.Default,

            });


            records.Add(new EmbassyPageRecord()
            {
                Title = "Attacking Vulnerabilities - The Networking Battle for the American",
                Category = "Multimedia",
                ID = "5",
                FeedUrl = "http://www.youtube.com/rss/user/sampleinstitute/videos.rss",
                PageType = EmbassyPageRecord.ePageType.FeedPage,
                FeedType = EmbassyPageRecord.eFeedType.Youtube,
                IconId = "leadership_icon"

            });
            records.Add(new EmbassyPageRecord()
            {
                Title = "Attacking Vulnerabilities - The Networking Battle for the American",
                Category = "Multimedia",
                ID = "6",
                FeedUrl = "http://www.youtube.com/rss/user/sampleinstitute/videos.rss",
                PageType = EmbassyPageRecord.ePageType.FeedPage,
                FeedType = EmbassyPageRecord.eFeedType.Youtube,
                IconId = "leadership_icon"

            }); records.Add(new EmbassyPageRecord()
            {
                Title = "Attacking Vulnerabilities - The Networking Battle for the American",
                Category = "Multimedia",
                ID = "6",
                FeedUrl = "http://www.youtube.com/rss/user/sampleinstitute/videos.rss",
                PageType = EmbassyPageRecord.ePageType.FeedPage,
                FeedType = EmbassyPageRecord.eFeedType.Youtube,
                IconId = "leadership_icon"

            });

            return records;
        }
    }
}
