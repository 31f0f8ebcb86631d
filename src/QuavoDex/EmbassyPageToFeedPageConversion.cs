/*
 * Translates a page record's feed type into the matching feed definition type, value by value.
 * News has no feed type of its own and becomes GenericRss. Unknown, and any value not listed,
 * become Unknown.
 */
using MediaKit;

namespace QuavoDex
{
	public static class EmbassyPageToFeedPageConversion
	{
		public static FeedDefinition.eFeedType GetFeedType(EmbassyPageRecord.eFeedType erFeedType)
		{
			switch (erFeedType)
			{
				case EmbassyPageRecord.eFeedType.Blog: return FeedDefinition.eFeedType.Blog;
				case EmbassyPageRecord.eFeedType.BlogComments: return FeedDefinition.eFeedType.BlogComments;
				case EmbassyPageRecord.eFeedType.Documents: return FeedDefinition.eFeedType.Documents;
				case EmbassyPageRecord.eFeedType.Events: return FeedDefinition.eFeedType.Events;
				case EmbassyPageRecord.eFeedType.Facebook: return FeedDefinition.eFeedType.Facebook;
				case EmbassyPageRecord.eFeedType.Flickr: return FeedDefinition.eFeedType.Flickr;
				case EmbassyPageRecord.eFeedType.GenericRss: return FeedDefinition.eFeedType.GenericRss;
				case EmbassyPageRecord.eFeedType.News:  return FeedDefinition.eFeedType.GenericRss;
				case EmbassyPageRecord.eFeedType.Twitter: return FeedDefinition.eFeedType.Twitter;
				case EmbassyPageRecord.eFeedType.Youtube: return FeedDefinition.eFeedType.Youtube;
				case EmbassyPageRecord.eFeedType.Unknown: return FeedDefinition.eFeedType.Unknown;
				// Also catches numeric values outside the named members, since a C# enum can hold
				// any value of its underlying type.
				default: return FeedDefinition.eFeedType.Unknown;
			}
		}
	}
}
