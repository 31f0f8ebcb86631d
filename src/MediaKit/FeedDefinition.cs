/*
 * Holds one feed's settings as plain properties with no logic: title, description, group, type,
 * URL, article page parser, and display and source flags.
 */
using System;

using Android.Content;


using Brirorex.Mobile.Framework;
using Android.Util;
using Android.Preferences;
using Android.Telephony;

namespace MediaKit
{    
    public class FeedDefinition
    {

        public string Title { get; set; }
        public string Description { get; set; }
        public string Group { get; set; }
        public eFeedType Type { get; set; }
        public string Url { get; set; }
        
        public IFeedArticlePageParser ArticlePageParser { get; set; }
        /// <summary>
        /// Values are numbered explicitly, and a new FeedDefinition has Type Unknown because that
        /// value is 0.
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
            Documents = 9
        }

        /// <summary>
        /// The backing fields are public, so they can be set directly as well as through their
        /// properties.
        /// </summary>
        public bool _hideTitle;
        public bool HideTitle
        {
            get
            {
                return _hideTitle;
            }
            set
            {
                _hideTitle = value;
            }
        }

        public bool _usesInternalXmlFile;
        public bool UsesInternalXmlFile
        {
            get
            {
                return _usesInternalXmlFile;
            }
            set
            {
                _usesInternalXmlFile = value;
            }
        }

        public string FilterByTitle { get; set; }
    }
       
}
