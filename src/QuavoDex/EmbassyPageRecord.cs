/*
 * Serializable description of one embassy content page: its title, category, whether it is a web
 * page or a feed, the feed kind and URL or the page HTML, and two display flags.
 */
using System;
using Android.Net;

namespace QuavoDex
{
    [Serializable]
    public class EmbassyPageRecord
    {
        public EmbassyPageRecord()
        {
        }

        public string ID { get; set; }
        public string Title { get; set; }
        public string Category { get; set; }
        public ePageType PageType { get; set; }
        public eFeedType FeedType { get; set; }
        public string FeedUrl { get; set; }
        public string PageHtml { get; set; }
        public string IconId { get; set; }
        public bool ShowOnHomePage { get; set; }
        public bool ShowArticleTitle { get; set; }

        /// <summary>
        /// Zero is Unknown in both enums. A new record therefore starts as Unknown until a value is
        /// set, and the name lookups in EmbassyPagesAccessor fall back to it.
        /// </summary>
        public enum eFeedType
        {
            Unknown = 0,
            GenericRss = 1,
            Blog = 2,
            BlogComments = 3,
            Youtube = 4,
            Flickr = 5,
            Events = 6,
            Twitter = 7,
            Facebook = 8,
            Documents = 9,
            News = 10,
        }

        public enum ePageType
        {
            Unknown = 0,
            WebPage = 1,
            FeedPage = 2,
        }
    }
}
