using Brirorex.Mobile.Framework;

namespace Brirorex.Mobile.Framework
{
	/// <summary>
	/// If an RssItemRecord represents a feed based on HTML page(s) rather than RSS, this object knows how to parse
	/// the link page to expose the information in RssItemRecord.
	/// </summary>
	public interface IFeedArticlePageParser3
	{
		/// <summary>
		/// Same contract as IFeedArticlePageParser: the record before parsing and its page HTML go
		/// in, and the record with parsed fields comes out.
		/// </summary>
		RssItemRecord ParseArticlePage (RssItemRecord rssItemRecordBefore, string pageHtml);
	}
}
