/*
 * Translates a page's icon id string into a drawable resource id. The lookup table is built on
 * first use and kept in a static field for every later call. An id not in it gets the
 * news_regional drawable, and a lookup that throws gets the address drawable.
 */
using System;
using System.Collections.Generic;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	internal static class PageIconResourcesMap
	{
		static Dictionary<string, int> m_imageIconIdToResourceMap = null;

		public static int GetResourceIdForPageIcon(string iconId)
		{
			try
			{
				InitializeResourceMap();

				// Lookup is exact and case-sensitive, so "Twitter" misses the "twitter" entry and
				// falls to the default. A null iconId makes ContainsKey throw, which lands in the
				// catch.
				if (m_imageIconIdToResourceMap.ContainsKey(iconId))
				{ return m_imageIconIdToResourceMap[iconId]; }
				else
				{ return Resource.Drawable.news_regional; }     // Return a default image-icon.
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
				return Resource.Drawable.address;
			}
		}

		private static void InitializeResourceMap()
		{
			try
			{
				// The map is assigned before it is filled, so if filling throws, the partial map
				// stays in place and is never rebuilt.
				if (m_imageIconIdToResourceMap == null)
				{
					m_imageIconIdToResourceMap = new Dictionary<string, int>();

					m_imageIconIdToResourceMap["address"] = Resource.Drawable.address;
					m_imageIconIdToResourceMap["amb_bio"] = Resource.Drawable.amb_bio;
					m_imageIconIdToResourceMap["announcements"] = Resource.Drawable.announcements;
					m_imageIconIdToResourceMap["awards"] = Resource.Drawable.awards;
					m_imageIconIdToResourceMap["back"] = Resource.Drawable.back;
					m_imageIconIdToResourceMap["consulate_list"] = Resource.Drawable.consulate_list;
					m_imageIconIdToResourceMap["conversations"] = Resource.Drawable.conversations;
					m_imageIconIdToResourceMap["events"] = Resource.Drawable.events;
					m_imageIconIdToResourceMap["facebook"] = Resource.Drawable.facebook;
					m_imageIconIdToResourceMap["featured"] = Resource.Drawable.featured;
					m_imageIconIdToResourceMap["menu"] = Resource.Drawable.menu;
					m_imageIconIdToResourceMap["news_embassy"] = Resource.Drawable.news_embassy;
					m_imageIconIdToResourceMap["news_regional"] = Resource.Drawable.news_regional;
					m_imageIconIdToResourceMap["news_washington"] = Resource.Drawable.news_washington;
					m_imageIconIdToResourceMap["photos"] = Resource.Drawable.photos;
					m_imageIconIdToResourceMap["press_release"] = Resource.Drawable.press_release;
					m_imageIconIdToResourceMap["settings"] = Resource.Drawable.settings;
					m_imageIconIdToResourceMap["twitter"] = Resource.Drawable.twitter;
					m_imageIconIdToResourceMap["videos"] = Resource.Drawable.videos;
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}
	}
}
