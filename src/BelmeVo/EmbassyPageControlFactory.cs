/*
 * Maps an EmbassyPageRecord to the Android view that shows it. The choice is made first by
 * PageType and then, for feed pages, by FeedType. Web pages become a TopWebContentPage, and feed
 * pages become a list or grid page chosen per feed. GetPageType answers with a type instead of a
 * view.
 */
using System;
using BelmeVo;
using Android.Content;
using Android.Views;
using Android.Widget;
using Brirorex.Mobile.Framework;
using Android.App;
using Android.Webkit;
using QuavoDex;
using Java.IO;
using Java.Net;
using Android.Graphics;
using Android.Support.V4.App;

namespace BelmeVo
{
	public static class EmbassyPageControlFactory
	{
		/// <summary>
		/// Returns a new view on each call and caches nothing, so asking twice for the same record
		/// gives two separate pages.
		/// </summary>
		public static View GetPage(EmbassyPageRecord pageDef, Context context)
		{
			View pageView = null;

			switch (pageDef.PageType)
			{
				case EmbassyPageRecord.ePageType.FeedPage:
                    pageView = GetFeedPage(pageDef, context);
					break;

				case EmbassyPageRecord.ePageType.WebPage:
					pageView = new TopWebContentPage(context, null, pageDef);
					break;

				// Any PageType other than WebPage, including values not listed here, is handled as
				// a feed page.
				default:
					pageView = GetFeedPage(pageDef, context);
					break;
			}
			return pageView;
            
		}

		/// <summary>
		/// Gives the same result as the two-argument overload for every page type, so the fragment
		/// argument does not change which view is built.
		/// </summary>
		public static View GetPage(EmbassyPageRecord pageDef, Context context, Android.Support.V4.App.Fragment frag)
		{
			View pageView = null;

			switch (pageDef.PageType)
			{
				case EmbassyPageRecord.ePageType.FeedPage:
					pageView = GetFeedPage(pageDef, context);
					break;

				case EmbassyPageRecord.ePageType.WebPage:
					pageView = new TopWebContentPage(context, null, pageDef);
					break;

				default:
					pageView = GetFeedPage(pageDef, context);
					break;
			}
			return pageView;

		}

		private static View GetFeedPage(EmbassyPageRecord pageDef, Context context)
		{
			View pageView = null;
			switch (pageDef.FeedType)
			{
				case EmbassyPageRecord.eFeedType.Twitter:
					pageView = new TwitterListPage(context, pageDef);
					break;
				case EmbassyPageRecord.eFeedType.Facebook:
					pageView = new FacebookListPage(context, pageDef);
					break;
				case EmbassyPageRecord.eFeedType.Youtube:
					pageView = new YoutubeListPage(context, pageDef);
					break;
				case EmbassyPageRecord.eFeedType.Flickr:
					pageView = new FlickrGridPage(context, pageDef);
					break;
				// GenericRss and News share the generic article list. The same list is also the
				// fallback below for any feed type not listed.
				case EmbassyPageRecord.eFeedType.GenericRss:
				case EmbassyPageRecord.eFeedType.News:					
					pageView = new GenFeedArticlesListPage2(context, pageDef);
					break;
				default:
					pageView = new GenFeedArticlesListPage2(context, pageDef);
					break;
			}
			return pageView;
		}

		/// <summary>
		/// Gives WebPage its own type and sends every other PageType through GetFeedPageType.
		/// </summary>
		public static Type GetPageType(EmbassyPageRecord pageDef)
		{
			Type pageType;
			switch (pageDef.PageType)
			{
				case EmbassyPageRecord.ePageType.FeedPage:
					pageType = GetFeedPageType(pageDef);
					break;
				case EmbassyPageRecord.ePageType.WebPage:
					pageType = typeof(TopWebContentPage);
					break;
				default:
					pageType = GetFeedPageType(pageDef);
					break;
			}

			return pageType;
		} 

		private static Type GetFeedPageType(EmbassyPageRecord pageDef)
		{
			Type pageType;
			
            switch (pageDef.FeedType)
			{
				// Every listed feed type falls through to the default, so any feed page reports
				// GenFeedArticlesListPage2.
				case EmbassyPageRecord.eFeedType.Twitter:				
				case EmbassyPageRecord.eFeedType.Facebook:					
				case EmbassyPageRecord.eFeedType.Youtube:
				case EmbassyPageRecord.eFeedType.Flickr:
				case EmbassyPageRecord.eFeedType.GenericRss:
				case EmbassyPageRecord.eFeedType.News:
				default:
					pageType = typeof(GenFeedArticlesListPage2);
					break;
			}
			return pageType;
		}

	}
}
