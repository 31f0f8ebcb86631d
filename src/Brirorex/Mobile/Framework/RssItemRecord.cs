using System;
using System.Collections.Generic;

namespace Brirorex.Mobile.Framework
{
    /// <summary>
    /// One article of an RSS 2.0 or Atom feed, as DataAccessor2's parsers read it.
    /// </summary>
    [Serializable]
    public class RssItemRecord
    {
        public RssItemRecord()
        {
        }

        public string Id { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
        public string PubDate { get; set; }
        public string Description { get; set; }
        public string ContentEncoded { get; set; }
        public string Author { get; set; }
        public string CommentsFeedUrl { get; set; }
        public MediaGroupRecord MediaRecord { get; set; }
        public string MediaPlayer { get; set; }
        public RssItemEnclosure Enclosure { get; set; }
        public AtomAuthorRecord AuthorRec { get; set; }
        public List<AtomLinkRecord> Links { get; set; }
        public AtomContentRecord ContentRec { get; set; }

        /// <summary>
        /// The description with its images pointed at local copies, set by an offline download.
        /// </summary>
        public string RichDescriptionLocal { get; set; }

        /// <summary>
        /// The title as plain text: tags removed, entities decoded, trimmed.
        /// </summary>
        public string TitleFiltered
        {
            get
            {
                return HtmlTagsRemover.ConvertHtmlToAsciiText2(Title).Trim();
            }
        }

        /// <summary>
        /// The publication date for display. A date that does not parse is shown as written.
        /// </summary>
        public string PubDateTimeFormatted
        {
            get
            {
                DateTime pubDate = Utilities.ConvertSafeDate(PubDate);
                if (pubDate == DateTime.MinValue)
                {
                    return PubDate ?? string.Empty;
                }

                return pubDate.ToString("MMMM d, yyyy h:mm tt");
            }
        }

        /// <summary>
        /// The richest body the item has, as HTML: the offline copy, then content:encoded, then
        /// the Atom content, then the description.
        /// </summary>
        public string RichDescription
        {
            get
            {
                if (!string.IsNullOrEmpty(RichDescriptionLocal))
                {
                    return RichDescriptionLocal;
                }

                if (!string.IsNullOrEmpty(ContentEncoded))
                {
                    return ContentEncoded;
                }

                if (ContentRec != null && !string.IsNullOrEmpty(ContentRec.Text))
                {
                    return ContentRec.Text;
                }

                return Description ?? string.Empty;
            }
        }
    }

    [Serializable]
    public class RssItemEnclosure
    {
        public RssItemEnclosure()
        {
        }

        public string Url { get; set; }
        public string Type { get; set; }
    }
}
