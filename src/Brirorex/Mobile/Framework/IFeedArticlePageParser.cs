using Android.Util;

namespace Brirorex.Mobile.Framework
{
	/// <summary>
	/// If an RssItemRecord represents a feed based on HTML page(s) rather than RSS, this object knows how to parse
	/// the link page to expose the information in RssItemRecord.
	/// </summary>
	public interface IFeedArticlePageParser
	{
		/// <summary>
		/// Takes the record as it was before parsing plus the HTML of its linked page and returns
		/// the record with parsed fields.
		/// </summary>
		RssItemRecord ParseArticlePage (RssItemRecord rssItemRecordBefore, string pageHtml);
	}
}
