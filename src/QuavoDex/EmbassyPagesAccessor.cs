/*
 * Provides the page list for an embassy and language, first from a shared persistent cache and
 * otherwise by building the list and caching it. GetEmbassyPages accepts an expired cached list,
 * while GetEmbassyPagesFresh only uses an unexpired one. Both fall back to GetRecordsFromServer,
 * which takes its list from GetTestEmbassyPagesList and stores non-empty results with
 * AddSoExpires. Lists can also be parsed from an XML asset or a remote file, and name-to-enum
 * helpers map the feed and page type strings used by both the XML and the web service paths.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Brirorex.Mobile.Framework;

namespace QuavoDex
{
    public static class EmbassyPagesAccessor
    {
        /// <summary>
        /// One cache serves the whole process. Every entry this class reads or writes uses a key
        /// from GetCacheKey, so changing that format orphans existing entries.
        /// </summary>
        public static PersistentCache2 _cache = new PersistentCache2();

        /// <summary>
        /// Prefers stale data over a rebuild: any cached list is returned regardless of expiry.
        /// Only a missing entry, or one of another type, leads to GetRecordsFromServer.
        /// </summary>
        public static List<EmbassyPageRecord> GetEmbassyPages(string embassyId, string languageCode)
        {
            List<EmbassyPageRecord> records = GetRecordsInCache(embassyId, languageCode);
            if (records != null)
            {
                return records;
            }

            return GetRecordsFromServer(embassyId, languageCode);
        }

        public static List<EmbassyPageRecord> GetRecordsInCache(string embassyId, string languageCode)
        {
            //return the records from the cache, expired or not.
            object o = _cache.GetValueEvenIfExpired(GetCacheKey(embassyId, languageCode));
            // An entry under the key that is not a List<EmbassyPageRecord> is treated as a miss
            // rather than cast.
            if (o != null && o is List<EmbassyPageRecord>)
            {
                return (List<EmbassyPageRecord>) o;
            }

            return null;
        }

        /// <summary>
        /// Unlike GetEmbassyPages, an expired list is ignored and rebuilt. The new list replaces
        /// the cache entry when it is non-empty.
        /// </summary>
        public static List<EmbassyPageRecord> GetEmbassyPagesFresh(string embassyId, string languageCode)
        {
            List<EmbassyPageRecord> records = GetRecordsInCacheIfNotExpired(embassyId, languageCode);
            if (records != null)
            {
                return records;
            }

            return GetRecordsFromServer(embassyId, languageCode);
        }

        private static List<EmbassyPageRecord> GetRecordsInCacheIfNotExpired(string embassyId, string languageCode)
        {
            object o = _cache.GetValueIfNotExpired(GetCacheKey(embassyId, languageCode));
            if (o != null && o is List<EmbassyPageRecord>)
            {
                return (List<EmbassyPageRecord>)o;
            }

            return null;
        }

        /// <summary>
        /// Checks expiry for the same key without loading the list, so a caller can show stale data
        /// from GetRecordsInCache and decide separately whether to refresh.
        /// </summary>
        public static bool IsCachedDataExpired(string embassyId, string languageCode)
        {
            return _cache.IsDataExpired(GetCacheKey(embassyId, languageCode));
        }

        /// <summary>
        /// Null or empty results are not cached, so the next call tries again. Any exception is
        /// logged and turned into null, which GetEmbassyPages then passes on to its caller.
        /// </summary>
        private static List<EmbassyPageRecord> GetRecordsFromServer(string embassyId, string languageCode)
        {
            try
            {
                //for testing, get fake data
                List<EmbassyPageRecord> pages = GetTestEmbassyPagesList(embassyId, languageCode);

                if (pages != null && pages.Count > 0)
                {
                    _cache.AddSoExpires(GetCacheKey(embassyId, languageCode), pages);
                }

                return pages;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Fetches pages from the MediaKit web service at the URL chosen by
        /// AppConstants.GetAlternateWebServiceUrl and maps each GenericContent to an
        /// EmbassyPageRecord. A usage entry is logged before the request and closed with the same
        /// GUID after it, but the closing entry is skipped when the service returns null. A
        /// non-GUID embassyId makes the Guid constructor throw; that, like any other failure, is
        /// logged and returns null.
        /// </summary>
        private static List<EmbassyPageRecord> DownloadEmbassyPagesList(string embassyId, string languageCode)
        {
            try
            {
                Guid logEntryGuid = Guid.NewGuid();
                UsageTracking.AddUsageBeforeWebServiceRequest(logEntryGuid, "getAllConent", embassyId, languageCode);

                BelmeVo.MediaKitWebServices.MediaKit ws = new BelmeVo.MediaKitWebServices.MediaKit();
                //do not use the default urls.  use the urls provied in the settings screen.
                ws.Url = AppConstants.GetAlternateWebServiceUrl(ws.Url);

                Guid embassyGuid = new Guid(embassyId);
                BelmeVo.MediaKitWebServices.GenericContent[] wsPages = ws.getAllConent(embassyGuid, languageCode);
                if (wsPages == null)
                {
                    Logger.WriteLine("ERROR: in EmbassyPagesAccessor.DownloadEmbassyPagesList();  It returned zero records.");
                    return null;
                }

                UsageTracking.AddUsageAfterWebServiceRequest(logEntryGuid);

                List<EmbassyPageRecord> pages = new List<EmbassyPageRecord>();
                foreach (BelmeVo.MediaKitWebServices.GenericContent gc in wsPages)
                {
                    EmbassyPageRecord page = new EmbassyPageRecord();
                    page.ID = gc.ID;
                    page.Category = gc.categoryName;
                    page.FeedType = GetFeedTypeByName(gc.feedType);
                    page.FeedUrl = gc.feedUrl;
                    page.PageHtml = gc.pageContent;
                    page.PageType = GetPageTypeByName(gc.pageType);
                    page.Title = gc.title;
                    page.IconId = gc.iconID;
                    page.ShowOnHomePage = gc.showOnHomePage;
                    // A missing showArticleTitle in the response is treated as false.
                    page.ShowArticleTitle = gc.showArticleTitle.HasValue ? gc.showArticleTitle.Value : false;
                    pages.Add(page);
                }

                return pages;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// For example, embassy "100" and language "en" give "EmbassyPagesForId/100/lang/en".
        /// </summary>
        public static string GetCacheKey(string embassyId, string languageCode)
        {
            return "EmbassyPagesForId/" + embassyId + "/lang/" + languageCode;
        }

        /// <summary>
        /// Matching ignores case because the name is lowercased first, so "YouTube" and "youtube"
        /// both give Youtube, as does the spelling "youttube"; "generic" maps to GenericRss. Null,
        /// empty or unrecognized names give Unknown, and unrecognized names are also logged.
        /// </summary>
        public static EmbassyPageRecord.eFeedType GetFeedTypeByName(string name)
        {
            if (string.IsNullOrEmpty(name)) return EmbassyPageRecord.eFeedType.Unknown;

            switch (name.ToLower())
            {
                case "generic":
                    return EmbassyPageRecord.eFeedType.GenericRss;
                case "news":
                    return EmbassyPageRecord.eFeedType.News;
                case "blog":
                    return EmbassyPageRecord.eFeedType.Blog;
                case "documents":
                    return EmbassyPageRecord.eFeedType.Documents;
                case "events":
                    return EmbassyPageRecord.eFeedType.Events;
                case "facebook":
                    return EmbassyPageRecord.eFeedType.Facebook;
                case "flickr":
                    return EmbassyPageRecord.eFeedType.Flickr;
                case "twitter":
                    return EmbassyPageRecord.eFeedType.Twitter;
                case "youtube":
                case "youttube":
                    return EmbassyPageRecord.eFeedType.Youtube;
                default:
                    Logger.WriteLine("ERROR: Unknown feed-type-name = '" + name + "' in EmbasyPagesAccessor.GetFeedTypeByName()");
                    return EmbassyPageRecord.eFeedType.Unknown;
            }
        }

        /// <summary>
        /// Only "feed" and "webpage" are recognized, in any letter case. Any other non-empty name
        /// is logged and, like null or empty, gives Unknown.
        /// </summary>
        public static EmbassyPageRecord.ePageType GetPageTypeByName(string name)
        {
            if (string.IsNullOrEmpty(name)) return EmbassyPageRecord.ePageType.Unknown;

            switch (name.ToLower())
            {
                case "feed":
                    return EmbassyPageRecord.ePageType.FeedPage;
                case "webpage":
                    return EmbassyPageRecord.ePageType.WebPage;
            }

            Logger.WriteLine("ERROR: Unknown feed-type-name = '" + name + "' in EmbasyPagesAccessor.GetPageTypeByName()");
            return EmbassyPageRecord.ePageType.Unknown;
        }

        /// <summary>
        /// The ID selects a built-in list. "100", "200" and "300" return hard-coded lists, "6000"
        /// leaves the switch and reads the bundled McaPagesList.xml asset, and any other ID is
        /// logged and gets the Indonesia list.
        /// </summary>
        private static List<EmbassyPageRecord> GetTestEmbassyPagesList(string embassyId, string languageCode)
        {
            switch (embassyId)     //not embassy IDs.  These numbers identify the source of the test data.
            {
                case "6000":
                    break;
                case "100":
                    return GetTestEmbassyPagesListForItaly(languageCode);
                case "200":
                    return GetTestEmbassyPagesListForIndonesia(languageCode);
                case "300":
                    return GetTestEmbassyPagesListForChina(languageCode);
                default :
                    Logger.WriteLine("ERROR: Unknown embassy ID = '" + embassyId + "' in EmbasyPagesAccessor.GetTestEmbassyPagesList()");
                    return GetTestEmbassyPagesListForIndonesia(languageCode);
            }

            //first look for the device SD card or Internal storage.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            return GetPagesFromLocalFile("McaPagesList.xml");
        }

        /// <summary>
        /// Downloads the file as text and parses it with GetPagesFromXml, so the result is null
        /// when parsing fails.
        /// </summary>
        public static List<EmbassyPageRecord> GetPagesFromRemoteFile(string filePath)
        {
            string text = DataAccessor2.DownloadWebTextFile(filePath);

            return GetPagesFromXml(text);
        }

        /// <summary>
        /// Reads an app asset by name and parses it the same way as a remote file.
        /// </summary>
        public static List<EmbassyPageRecord> GetPagesFromLocalFile(string filePath)
        {
            string text = DataAccessor2.downloadAsset(filePath);

            return GetPagesFromXml(text);
        }

        /// <summary>
        /// Expects a root element whose child elements are categories carrying a Name attribute,
        /// each holding page elements with the page fields as attributes. Non-element children,
        /// such as comments or whitespace, are skipped at both levels, and a missing attribute
        /// gives an empty string, false or Unknown. Any parse error is logged and the whole result
        /// is null, not a partial list.
        /// </summary>
        private static List<EmbassyPageRecord> GetPagesFromXml(string xmlAsString)
        {
            try
            {
                List<EmbassyPageRecord> pages = new List<EmbassyPageRecord>();

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlAsString);

                XmlNode xn = doc.DocumentElement;

                foreach (XmlNode category in xn.ChildNodes)
                {
                    if (category != null && category.NodeType == XmlNodeType.Element)
                    {
                        // Every page in this category gets the category's Name rather than a value
                        // of its own.
                        string categoryName = category.GetAttributeValueSafe("Name");

                        foreach (XmlNode item in category.ChildNodes)
                        {
                            if (item != null && item.NodeType == XmlNodeType.Element)
                            {
                                EmbassyPageRecord page = new EmbassyPageRecord();
                                page.Title = item.GetAttributeValueSafe("Title");
                                page.Category = categoryName;
                                // Type strings go through the same name lookups as the web service
                                // path, so XML values follow the same case-insensitive rules and
                                // fall back to Unknown.
                                page.FeedType = EmbassyPagesAccessor.GetFeedTypeByName(item.GetAttributeValueSafe("FeedType"));
                                page.FeedUrl = item.GetAttributeValueSafe("FeedUrl");
                                page.IconId = item.GetAttributeValueSafe("IconId");
                                page.ID = item.GetAttributeValueSafe("ID");
                                page.PageHtml = item.GetAttributeValueSafe("PageHtml");
                                page.PageType = EmbassyPagesAccessor.GetPageTypeByName(item.GetAttributeValueSafe("PageType"));
                                page.ShowArticleTitle = item.GetAttributeValueSafeBoolean("ShowArticleTitle");
                                page.ShowOnHomePage = item.GetAttributeValueSafeBoolean("ShowOnHomePage");

                                pages.Add(page);

                                page.ID = id_number.ToString();
                                id_number++;
                            }
                        }
                    }
                }

                return pages;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return null;
            }
        }

        private static List<EmbassyPageRecord> GetTestEmbassyPagesListForIndonesia(string languageCode)
        {
            List<EmbassyPageRecord> pages = new List<EmbassyPageRecord>();

            // Only the exact code "id" selects the Indonesian-language URLs, and only for the
            // embassy news and press release feeds. The other entries are the same for every
            // language.
            bool isIndonesian = (languageCode == "id");
            pages.Add(new EmbassyPageRecord() { Title = "News from Washington", Category = "News", FeedUrl = "http://news.example/rss/channels/whatsnew.xml", PageType = EmbassyPageRecord.ePageType.FeedPage, FeedType = EmbassyPageRecord.eFeedType.Blog });
            pages.Add(new EmbassyPageRecord() { Title = "Regional News", Category = "News", FeedUrl = "http://news.example/rss/channels/sca.xml", PageType = EmbassyPageRecord.ePageType.FeedPage, FeedType = EmbassyPageRecord.eFeedType.Blog });
            pages.Add(new EmbassyPageRecord() { Title = "Embassy News", Category = "News", FeedUrl = isIndonesian ? "http://id.mission-site.example/berita-dari-kedubes-as.rss" : "http://en.mission-site.example/dyn/embassy-news.rss", PageType = EmbassyPageRecord.ePageType.FeedPage, FeedType = EmbassyPageRecord.eFeedType.Blog });
            pages.Add(new EmbassyPageRecord() { Title = "Embassy Press Releases", Category = "News", FeedUrl = isIndonesian ? "http://id.mission-site.example/siaran-pers.rss" : "http://en.mission-site.example/dyn/press-releases.rss", PageType = EmbassyPageRecord.ePageType.FeedPage, FeedType = EmbassyPageRecord.eFeedType.Blog });
            pages.Add(new EmbassyPageRecord() { Title = "Twitter", Category = "Social", FeedUrl = "http://twitter.com/statuses/user_timeline/sample_account_a.atom", PageType = EmbassyPageRecord.ePageType.FeedPage, FeedType = EmbassyPageRecord.eFeedType.Twitter });
            pages.Add(new EmbassyPageRecord() { Title = "YouTube", Category = "Videos", FeedUrl = "http://gdata.youtube.com/feeds/mobile/users/sample_account_b/uploads?orderby=updated&alt=rss&v=2&client=ytapi-youtube-rss-redirect", PageType = EmbassyPageRecord.ePageType.FeedPage, FeedType = EmbassyPageRecord.eFeedType.Youtube });

            return pages;
        }

        /// <summary>
        /// Fixed list of five pages, including a Flickr feed that the other hard-coded lists lack.
        /// </summary>
        private static List<EmbassyPageRecord> GetTestEmbassyPagesListForItaly(string languageCode)
        {
            List<EmbassyPageRecord> pages = new List<EmbassyPageRecord>();

            pages.Add(new EmbassyPageRecord() { Title = "News from Washington", Category = "News", FeedUrl = "http://news.example/rss/channels/whatsnew.xml", PageType = EmbassyPageRecord.ePageType.FeedPage, FeedType = EmbassyPageRecord.eFeedType.Blog });
            pages.Add(new EmbassyPageRecord() { Title = "Regional News", Category = "News", FeedUrl = "http://news.example/rss/channels/eur.xml", PageType = EmbassyPageRecord.ePageType.FeedPage, FeedType = EmbassyPageRecord.eFeedType.Blog }); 
            pages.Add(new EmbassyPageRecord() { Title = "Flickr", Category = "Photos", FeedUrl = "http://api.flickr.com/services/feeds/photos_public.gne?id=00000000@N00&lang=en-us&format=rss_200", PageType = EmbassyPageRecord.ePageType.FeedPage, FeedType = EmbassyPageRecord.eFeedType.Flickr });
            pages.Add(new EmbassyPageRecord() { Title = "Twitter", Category = "Social", FeedUrl = "http://twitter.com/statuses/user_timeline/sample_account_c.atom", PageType = EmbassyPageRecord.ePageType.FeedPage, FeedType = EmbassyPageRecord.eFeedType.Twitter });
            pages.Add(new EmbassyPageRecord() { Title = "YouTube", Category = "Videos", FeedUrl = "http://gdata.youtube.com/feeds/mobile/users/sample_account_c/uploads?orderby=updated&alt=rss&v=2&client=ytapi-youtube-rss-redirect", PageType = EmbassyPageRecord.ePageType.FeedPage, FeedType = EmbassyPageRecord.eFeedType.Youtube });

            return pages;
        }

        /// <summary>
        /// Fixed list of three pages: two news feeds and a Twitter feed.
        /// </summary>
        private static List<EmbassyPageRecord> GetTestEmbassyPagesListForChina(string languageCode)
        {
            List<EmbassyPageRecord> pages = new List<EmbassyPageRecord>();

            pages.Add(new EmbassyPageRecord() { Title = "News from Washington", Category = "News", FeedUrl = "http://news.example/rss/channels/whatsnew.xml", PageType = EmbassyPageRecord.ePageType.FeedPage, FeedType = EmbassyPageRecord.eFeedType.Blog });
            pages.Add(new EmbassyPageRecord() { Title = "Regional News", Category = "News", FeedUrl = "http://news.example/rss/channels/eap.xml", PageType = EmbassyPageRecord.ePageType.FeedPage, FeedType = EmbassyPageRecord.eFeedType.Blog });
            pages.Add(new EmbassyPageRecord() { Title = "Twitter", Category = "Social", FeedUrl = "http://twitter.com/statuses/user_timeline/sample_account_d.atom", PageType = EmbassyPageRecord.ePageType.FeedPage, FeedType = EmbassyPageRecord.eFeedType.Twitter });

            return pages;
        }

        /// <summary>
        /// Static counter used while parsing XML. It is never reset, so it keeps rising across
        /// every parse in the process.
        /// </summary>
        private static int id_number = 0;
    }
}
