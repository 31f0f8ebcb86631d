/*
 * Picks the Activity type that should show an embassy page record. Feed pages are sent on by feed
 * type, web pages get the web content activity, and any other page type, like any unknown feed
 * type, falls back to the generic feed articles list.
 */
using System;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	public static class EmbassyPageActivityTypeMap
	{
		public static Type GetPageActivityType(QuavoDex.EmbassyPageRecord pageDef)
		{
			Type retVal;

			switch (pageDef.PageType)
			{
				case QuavoDex.EmbassyPageRecord.ePageType.FeedPage:
					retVal = GetFeedPageActivityType(pageDef);
					break;

				case QuavoDex.EmbassyPageRecord.ePageType.WebPage:
					retVal = typeof (TopWebContentPageActivity);
					break;

				default:
					retVal = typeof (GenFeedArticlesListActivity);
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Maps the Facebook, Twitter, Youtube and Flickr feed types to their own list activities;
		/// every other feed type uses the generic feed list.
		/// </summary>
		private static Type GetFeedPageActivityType(QuavoDex.EmbassyPageRecord pageDef)
		{
			Type retVal = null;

			switch(pageDef.FeedType)
			{
				case QuavoDex.EmbassyPageRecord.eFeedType.Facebook:
					retVal = typeof(FacebookListActivity);
					break;

				case QuavoDex.EmbassyPageRecord.eFeedType.Twitter:
					retVal = typeof(TwitterListActivity);
					break;

				case QuavoDex.EmbassyPageRecord.eFeedType.Youtube:
					retVal = typeof(YoutubeListActivity);
					break;

				case QuavoDex.EmbassyPageRecord.eFeedType.Flickr:
					retVal = typeof(FlickrGridListActivity);
					break;

				default:
					retVal = typeof(GenFeedArticlesListActivity);
					break;

			}

			return retVal;
		}
	}
}
