/*
 * Describes one RSS feed by display title, icon text, raw URL, an optional title filter and an
 * image index, and builds from these the URL that is actually requested. The constructors only
 * fill properties, while FeedUrl and Key are worked out from UrlRaw and FilterByTitle on every
 * read. IsEqual compares records field by field, including that derived key.
 */
using System;

namespace Brirorex.Mobile.Framework
{ 
    [Serializable]
    public class RssFeedDefinition
    {
        public bool _usesInternalXmlFile = false;
        private int _imageIndex;

        public RssFeedDefinition()
        {
        }

        public RssFeedDefinition(string title_In, string key_In, string url_In)
        {
            this.IconText = title_In;
            this.Title = title_In;
            this.UrlRaw = url_In;
        }

        public RssFeedDefinition(string title_In, string url_In)
        {
            this.IconText = title_In;
            this.Title = title_In;
            this.UrlRaw = url_In;
        }

        public RssFeedDefinition(string iconText_In, string title_In, string key_In, string url_In, string filteredTitle)
        {
            this.IconText = iconText_In;
            this.Title = title_In;
            this.UrlRaw = url_In;
            this.FilterByTitle = filteredTitle;
        }
        
        public RssFeedDefinition(string iconText_In, string title_In, string key_In, string url_In, int imageIndex_In)
        { 
            this.IconText = iconText_In;
            this.Title = title_In;
            this.UrlRaw = url_In;
            this.ImageIndex = imageIndex_In;
        }

        #region Properties
        public string IconText { get; set; }
        public string Title  { get; set; }
        
        /// <summary>
        /// The key is the filtered URL, so two records with the same raw URL but different filters
        /// get different keys.
        /// </summary>
        public string Key
        {
            get
            {
                return this.FeedUrl;
            }
        }

        public string UrlRaw { get; set; }

        public bool UsesInternalXmlFile
        {
            get
            {
                return (_usesInternalXmlFile);
            }

            set
            {
                _usesInternalXmlFile = value;
            }
        }

        public string FilterByTitle { get; set; }

        public string FeedUrl
        {
            get
            {
                string filteredUrl;
                // Example: a raw URL ending in /feed with the filter "News & Events" gives
                // /feed?msstitlefilter=News%20%26%20Events, and if the raw URL already has a
                // query, & is used instead of ?. A null or empty filter returns UrlRaw unchanged.
                if(!string.IsNullOrEmpty(this.FilterByTitle))
                {
                    // the filter is escaped, and starts the query when the raw URL has none
                    filteredUrl = string.Format("{0}{1}msstitlefilter={2}",this.UrlRaw, this.UrlRaw.Contains("?") ? "&" : "?", Uri.EscapeDataString(this.FilterByTitle));
                }
                else
                {
                    filteredUrl = this.UrlRaw;
                }

                return (filteredUrl);
            }
        }
        
        public int ImageIndex
        {
            get
            {
                return (_imageIndex);
            }

            set
            {
                _imageIndex = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the title, so controls that show items through ToString display the feed title.
        /// </summary>
        public override string ToString()
        {
            return (this.Title);
        }

        /// <summary>
        /// Records are equal when title, icon text, image index, raw URL and filtered key all match
        /// by ordinal string comparison. UsesInternalXmlFile is not compared.
        /// </summary>
        public bool IsEqual(RssFeedDefinition recordIn)
        {
            if(this.Title != recordIn.Title)
            {
                return(false);
            }

            if(this.IconText != recordIn.IconText)
            {
                return(false);
            }

            if(this.ImageIndex != recordIn.ImageIndex)
            {
                return(false);
            }

            if(this.UrlRaw != recordIn.UrlRaw)
            {
                return(false);
            }

            // This step is reached only when UrlRaw already matched, so it in effect compares the
            // filters, and a null filter counts the same as an empty one.
            if(this.Key != recordIn.Key)
            {
                return(false);
            }

            return true;
        }
        #endregion
    }
}
