using System;
using System.Collections.Generic;
using System.Net;
using System.Xml;
using Android.Content;
using System.Text;
using System.IO;
using System.Json;

namespace Brirorex.Mobile.Framework
{
	public class DataAccessor2
	{
		/// <summary>
		/// One cache is shared by every caller and holds both feed lists and article records.
		/// </summary>
		private static PersistentCache2 _cache = new PersistentCache2();

		/// <summary>
		/// The class has only static members and is never instantiated.
		/// </summary>
		private DataAccessor2()
		{
			//Nothing to do except hide this constructor
		}

		/// <summary>
		/// The object parameter lets the Generic download methods be passed as this delegate.
		/// Callers must pass a RssFeedDefinition, or the cast inside throws InvalidCastException.
		/// </summary>
		public delegate List<RssItemRecord> FetchRecordsDelegate(object parameters);

		// Get only cache data
		public static List<RssItemRecord> GetCachedRssFeedArticles(object parameters)
		{
			if (parameters == null)
			{
				Logger.WriteLine("Error: The RssFeedDefinition is null in GetCachedRssFeedArticles()");
				return null;
			}
			else
			{
				RssFeedDefinition rssDef = (RssFeedDefinition)parameters;

				// Try to use cached rss
				CacheRecord result = _cache.GetValueRaw(rssDef.Key);
				if (result == null)
				{
					return null;
				}else{
					// Expiry is ignored here, so an expired list is still returned. The cast
					// throws if the key holds another type.
					return ((List<RssItemRecord>)result.Value);
				}
			}
		}

		public static DateTime GetLastUpdated(string key)
		{
			CacheRecord result = _cache.GetValueRaw (key);
			if (result == null) {
				// MinValue means nothing is cached for the key, so it compares as earlier than any
				// real time.
				return DateTime.MinValue;
			} else {
				return result.Created;
			}

		}

		// Because of how FetchRecordsDelegate is set up, all callers will have to pass the proper parameter objects.
		public static List<RssItemRecord> DownloadRssFeedGeneric(object parameters)
		{
			if (parameters == null)
			{
				Logger.WriteLine("Error: The RssFeedDefinition is null in DownloadRssFeedGeneric()");
				return null;
			}
			else
			{
				RssFeedDefinition rssDef = (RssFeedDefinition)parameters;
				// directly download rss
				return DownloadRssItems(rssDef);
			}
		}
		public static List<RssItemRecord> DownloadRssFeedGenericForceUpdate(object parameters)
		{
			if (parameters == null) 
			{
				Logger.WriteLine("Error: The RssFeedDefinition is null in DownloadRssFeedGenericForceUpdate()");
				return null;
			}
			else
			{
				RssFeedDefinition rssDef = (RssFeedDefinition)parameters;
				// directly download rss
				return DownloadRssItemsForceUpdate(rssDef);
			}
		}

        public static void StoreRssFeedExternal (RssFeedDefinition rssDef, List<RssItemRecord> rssItems)
        {
			// Unlike the download path, this stores the list even when it is empty.
			_cache.Add (rssDef.Key, rssItems, Settings.PersistentCacheDataLifeSpan);
        }

        public static List<RssItemRecord> DownloadRssFeedGeneric2 (RssFeedDefinition rssDef)
        {
            // directly download rss
            return DownloadRssItems (rssDef);
        }

        public static List<RssItemRecord> DownloadRssFeedGenericForceUpdate2 (RssFeedDefinition rssDef)
        {
            // directly download rss
            return DownloadRssItemsForceUpdate (rssDef);
        }

		private static List<RssItemRecord> DownloadRssItemsForceUpdate(RssFeedDefinition rssDef)
		{
			// This skips the cache read. When the download fails or is empty, the cached list
			// stays in place but null is returned.
			List<RssItemRecord> records = DownloadListFromRssFeed(rssDef.FeedUrl, rssDef.UsesInternalXmlFile);
			if (records != null && records.Count > 0)
			{
				// cache result
                _cache.Add(rssDef.Key, records, Settings.PersistentCacheDataLifeSpan);
			}
			return records;
		}

		// workhorse for downloading rss
		private static List<RssItemRecord> DownloadRssItems(RssFeedDefinition rssDef)
		{
			string rssCacheKey = rssDef.Key;
			string feedUrl = rssDef.FeedUrl;

			// Try to use cached rss
            CacheRecord result = _cache.GetValueRaw(rssCacheKey);
			List<RssItemRecord> cachedrecords = null;

			// An expired record is kept here so it can be returned if the new download fails or
			// has no items. If the cached value is of another type, cachedrecords stays null, and
			// while that value is unexpired the method returns null without downloading.
			if (result != null)
			{
				if (result.Value.GetType() == typeof(List<RssItemRecord>))
				{
					cachedrecords = (List<RssItemRecord>)result.Value;
				}
				if (!result.IsExpired)
				{
					return cachedrecords;
				}
			}

			// Download new rss
			List<RssItemRecord> records = DownloadListFromRssFeed(feedUrl, rssDef.UsesInternalXmlFile);
			// Only non-empty results are cached, so an empty or failed download never replaces an
			// older list. In that case the stale list, or null, is returned.
			if (records != null && records.Count > 0)
			{
				// cache result
				_cache.Add(rssCacheKey, records, Settings.PersistentCacheDataLifeSpan);

                return records;
			}
            else if (cachedrecords != null)
            {
				// The live data is not available but we can return the cached stuff
				return cachedrecords;
			}
			return null;
		}
			
		// workhorse for downloading rss without using cache
		private static List<RssItemRecord> DownloadListFromRssFeed(string rssFeedUrl, bool usesInternalXmlFile)
		{
			// The result is null when the content is empty or when loading or parsing fails.
			List<RssItemRecord> output = null;

			try
			{
				string xmlContents = "";

				if (usesInternalXmlFile) {
					xmlContents = DownloadLocalXmlFile(rssFeedUrl);
				} else {
					// Download rss in raw string form
					xmlContents = DownloadWebTextFile(rssFeedUrl);
				}

				// Empty text also comes from a missing local file or a failed web request, because
				// both readers return "" instead of throwing.
				if (string.IsNullOrEmpty(xmlContents))
				{
					Logger.WriteLine("Warning: DownloadWebTextFile() returned nothing for this RSS feed.");
					return null;
				}

				// Convert raw string rss into an Xml Document
                System.Xml.XmlDocument loadedXmlDocument = new System.Xml.XmlDocument();
				// With no resolver, no external DTDs or entities are fetched while loading.
				loadedXmlDocument.XmlResolver = null;
				loadedXmlDocument.LoadXml(xmlContents);
				
				// Convert Xml document to a generic format of RssItemRecord
				output = GetFeedRecordsFromXmlDocument(loadedXmlDocument, rssFeedUrl);
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return null;
			}
			return output;
		}

		private static List<RssItemRecord> GetFeedRecordsFromXmlDocument(System.Xml.XmlDocument document, string rssFeedUrl)
		{
			try
			{
				// determine which type of XML is represented by this document
				List<RssItemRecord> output = new List<RssItemRecord>();
				// The root name is compared case-insensitively. "rss" is parsed as RSS 2.0, "feed"
				// as Atom, and any other root as RSS.
				if (IsRss20(document))
					output = ParseRss20Document(document);
				else if (IsAtom(document))
					output = ParseAtomDocument(document);
				else // just assume it is RSS
					output = ParseRss20Document(document);

				// MSS RSS Feed Title Filtering (Imperfect Hack)
				string filterstring = "msstitlefilter=";
				// Everything after "msstitlefilter=" up to the end of the feed URL, unescaped, is
				// the filter text, matched case-sensitively against each title. For
				// "feed.xml?msstitlefilter=Sports", only items whose title contains "Sports" are
				// kept. A later query parameter such as "&x=1" would become part of the filter
				// text.
				if (rssFeedUrl.Contains(filterstring))
				{
					int filterstart = rssFeedUrl.IndexOf(filterstring);
					int filterEnd = filterstart + filterstring.Length;
					string filterValue = Uri.UnescapeDataString(rssFeedUrl.Substring(filterEnd));

					List<RssItemRecord> filteredRecords = new List<RssItemRecord>();
					foreach (RssItemRecord record in output)
					{
						if (record.Title.Contains(filterValue))
						{
							filteredRecords.Add(record);
						}
					}
					output = filteredRecords;
				}

				return output;
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return null;
			}
		}

		private static bool IsRss20(System.Xml.XmlDocument document)
		{
			try
			{
				return (document.DocumentElement.Name.ToUpper() == "RSS");
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return false;
			}
		}

		private static bool IsAtom(System.Xml.XmlDocument document)
		{
			try
			{
				return (document.DocumentElement.Name.ToUpper() == "FEED");
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return false;
			}
		}

		private static List<RssItemRecord> ParseRss20Document(System.Xml.XmlDocument document)
		{
			try
			{
				List<RssItemRecord> output = new List<RssItemRecord>();

				System.Xml.XmlNode rssNode = document.DocumentElement;
				// Items are searched for only under the root's first child, so the channel element
				// must be that node.
				System.Xml.XmlNode channelNode = rssNode.FirstChild;

				// for each item node
				foreach (System.Xml.XmlNode node in channelNode.ChildNodes)
				{
					if (node != null && node.NodeType == System.Xml.XmlNodeType.Element && node.Name == "item")
					{
						string id = string.Empty;
						string title = string.Empty;
						string url = string.Empty;
						string pubDate = string.Empty;
						string desc = string.Empty;
						string content = string.Empty;
						string author = string.Empty;
						string commentFeedUrl = string.Empty;
						string mediaPlayer = string.Empty;
						RssItemEnclosure enclosure = null;
						MediaGroupRecord mediaGroup = new MediaGroupRecord();

						// for each child node
						foreach (System.Xml.XmlNode childNode in node.ChildNodes)
						{
							if (childNode != null && childNode.NodeType == System.Xml.XmlNodeType.Element)
							{
								// Names are lowercased and matched with the prefix exactly as
								// written in the feed, so "dc:creator" matches only when that
								// prefix is used. A repeated element overwrites the earlier value.
								// author and dc:creator share one field, and the last one wins.
								switch (childNode.Name.ToLower()) 
								{
								case "id" :
									id = childNode.InnerText;
									break;
								case "title":
									title = childNode.InnerText;
									break;
								case "link":
									url = childNode.InnerText;
									break;
								case "pubdate":
									pubDate = childNode.InnerText;
									break;
								case "description":
									desc = childNode.InnerText;
									break;
								case "content:encoded":
									content = childNode.InnerText;
									break;
								case "author":
								case "dc:creator":
									author = childNode.InnerText;
									break;
								case "wfw:commentrss":
									commentFeedUrl = childNode.InnerText;
									break;
								case "media:group" : //This element may be present to list all of the MRSS elements that apply to the content that follows. This allows for nesting multiple MRSS elements within a group so they all apply to the same content. This element is not required if only one MRSS element is to be applied.
									// media:group replaces the whole record, so any loose
									// media:title, media:content or media:thumbnail read before it
									// is dropped. Media elements that come after it are added to
									// the group.
									mediaGroup = ParseMediaGroup(childNode);
									break;
								case "media:title":
									mediaGroup.Title = ParseMediaText(childNode);
									break;
								case "media:content":
									mediaGroup.Contents.Add(ParseMediaContent(childNode));
									break;
								case "media:thumbnail":
									mediaGroup.Thumbnails.Add(ParseMediaThumbnail(childNode));
									break;
								case "media:player":
									// A player element carries its address in a url attribute, so
									// the thumbnail parser is reused only to read it.
									MediaGroupThumbnail player = ParseMediaThumbnail(childNode);
									if (player != null) mediaPlayer = player.Url;
									break;
								case "enclosure":
									enclosure = new RssItemEnclosure();
									enclosure.Url = GetXmlAttribValue(childNode, "url");
									enclosure.Type = GetXmlAttribValue(childNode, "type");
									break;
								}
							}
						}

						// Items that lack a title or a link are skipped.
						if (!string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(url))
						{
							output.Add(new RssItemRecord() {
								Id = id,
								Title = title,
								Url = url,
								PubDate = pubDate,
								Description = desc,
								ContentEncoded = content,
								Author = author,
								CommentsFeedUrl = commentFeedUrl,
								MediaRecord = mediaGroup,
								MediaPlayer = mediaPlayer,
								Enclosure = enclosure
							});
						}
					}
				}
				return output;
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return null;
			}
		}
		
		private static AtomContentRecord ParseAtomContent(System.Xml.XmlNode nodeIn)
		{
			try
			{
				AtomContentRecord output = new AtomContentRecord();
				output.Type = GetXmlAttribValue(nodeIn, "type");
				output.Text = nodeIn.InnerText;
				return output;
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return null;
			}
		}

		private static AtomAuthorRecord ParseAtomAuthor(System.Xml.XmlNode nodeIn)
		{
			try
			{
				AtomAuthorRecord output = new AtomAuthorRecord();
				output.Name = GetXmlElementValue(nodeIn, "name");
				output.Uri = GetXmlElementValue(nodeIn, "uri");
				return output;
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return null;
			}
		}

		private static AtomLinkRecord ParseAtomLink(System.Xml.XmlNode nodeIn)
		{
			try
			{
				AtomLinkRecord output = new AtomLinkRecord();
				output.Href = GetXmlAttribValue(nodeIn, "href");
				output.Rel = GetXmlAttribValue(nodeIn, "rel");
				output.Type = GetXmlAttribValue(nodeIn, "type");
				return output;
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return null;
			}
		}

		private static string GetXmlAttribValue(System.Xml.XmlNode nodeIn, string attribName)
		{
			try
			{
				// The result is an empty string when the attribute is absent. A node with no
				// attribute collection throws inside and also gives an empty string.
				System.Xml.XmlAttribute attrib = nodeIn.Attributes[attribName];
				if (attrib != null)
				{
					return attrib.Value;
				}
				else
				{
					return string.Empty;
				}
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return string.Empty;
			}
		}

		private static string GetXmlElementValue(System.Xml.XmlNode nodeIn, string elementName)
		{
			try
			{
				foreach (System.Xml.XmlNode childnode in nodeIn.ChildNodes)
				{
					// The match is exact and case-sensitive, and the first match wins. The result
					// is an empty string when nothing matches.
					if (childnode.Name == elementName)
					{
						return childnode.InnerText;
					}
				}
				return string.Empty;
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return string.Empty;
			}
		}

		private static MediaGroupRecord ParseMediaGroup(System.Xml.XmlNode groupNode)
		{
			try
			{
				MediaGroupRecord output = new MediaGroupRecord();

				foreach (System.Xml.XmlNode childNode in groupNode.ChildNodes)
				{
					if (childNode != null)
					{
						switch (childNode.Name.ToLower())
						{
						case "yt:videoid" :
							output.YoutubeVideoId = childNode.InnerText;
							break;
						case "media:content" :
							output.Contents.Add(ParseMediaContent(childNode));
							break;
						case "media:description" :
							output.Description = ParseMediaText(childNode);
							break;
						case "media:thumbnail" :
							output.Thumbnails.Add(ParseMediaThumbnail(childNode));
							break;
						case "media:title" :
							output.Title = ParseMediaText(childNode);
							break;
						case "media:player" :
							MediaGroupThumbnail player = ParseMediaThumbnail(childNode);
							if (player != null) output.Player = player.Url;
							break;
						}
					}
				}

				return output;
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return null;
			}
		}

		private static MediaGroupContent ParseMediaContent(System.Xml.XmlNode nodeIn)
		{
			try
			{
				MediaGroupContent output = new MediaGroupContent();

				foreach (System.Xml.XmlNode childNode in nodeIn.Attributes)
				{
					if (childNode != null)
					{
						switch (childNode.Name.ToLower())
						{
							case "url":
							output.Url = childNode.InnerText;
								break;
							case "type":
							output.Type = childNode.InnerText;
							break;
							case "medium":
							output.Medium = childNode.InnerText;
							break;
							case "isdefault":
							output.IsDefault = childNode.InnerText;
							break;
							case "expression":
							output.Expression = childNode.InnerText;
							break;
							case "duration" :
							// A duration that is not a whole number, such as "12.5", throws a
							// FormatException, and the whole content record comes back null.
							output.Durration = Convert.ToInt32(childNode.InnerText);
							break;
						}
					}
				}

				return output;
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return null;
			}
		}

		private static MediaText ParseMediaText(System.Xml.XmlNode nodeIn)
		{
			try
			{
				MediaText output = new MediaText();
				output.Text = nodeIn.InnerText;

				foreach (System.Xml.XmlNode childNode in nodeIn.Attributes)
				{
					if (childNode != null)
					{
						switch (childNode.Name.ToLower())
						{
							case "type":
							output.Type = childNode.InnerText;
							break;
						}
					}
				}

				return output;
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return null;
			}
		}

		private static MediaGroupThumbnail ParseMediaThumbnail(System.Xml.XmlNode nodeIn)
		{
			try
			{
				MediaGroupThumbnail output = new MediaGroupThumbnail();

				foreach (System.Xml.XmlNode childNode in nodeIn.Attributes)
				{
					if (childNode != null)
					{
						switch (childNode.Name.ToLower())
						{
						case "url":
							output.Url = childNode.InnerText;
							break;
						case "height":
							// A height or width that is not an integer, such as "auto", makes
							// Convert.ToInt32 throw, and the whole thumbnail comes back null.
							output.Height = Convert.ToInt32(childNode.InnerText);
							break;
						case "width":
							output.Width = Convert.ToInt32(childNode.InnerText);
							break;
						case "time" :
							output.Time = childNode.InnerText;
							break;
						}
					}
				}
				return output;
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return null;
			}
		}

		private static List<RssItemRecord> ParseAtomDocument(System.Xml.XmlDocument document)
		{
			try
			{
				List<RssItemRecord> output = new List<RssItemRecord>();

				System.Xml.XmlNode feedNode = document.DocumentElement;

				// for each item node
				foreach (System.Xml.XmlNode node in feedNode.ChildNodes)
				{
					if (node != null && node.NodeType == System.Xml.XmlNodeType.Element && node.Name == "entry")
					{
						string title = string.Empty;
						string url = string.Empty;
						string pubDate = string.Empty;
						string desc = string.Empty;
						string author = string.Empty;
						string id = string.Empty;
						string commentFeedUrl = string.Empty;
						string contentEncoded = string.Empty;
						MediaGroupRecord mediaRec = null;
						List<AtomLinkRecord> linkRecords = null;
						AtomAuthorRecord authorRec = null;
						AtomContentRecord contentRec = null;

						// for each child node
						foreach (System.Xml.XmlNode childNode in node.ChildNodes)
						{
							if (childNode != null && childNode.NodeType == System.Xml.XmlNodeType.Element)
							{
								switch (childNode.Name.ToLower())
								{
								case "id":
									id = childNode.InnerText;
									break;
								case "title":
									title = childNode.InnerText;
									break;
								case "link":
									AtomLinkRecord linkRec = ParseAtomLink(childNode);
									if (linkRec != null)
									{
										if (linkRecords == null)
											linkRecords = new List<AtomLinkRecord>();
										linkRecords.Add(linkRec);
										if (linkRec.Rel == "alternate") url = linkRec.Href;
									}
									break;
								case "published":
									pubDate = childNode.InnerText;
									break;
								case "summary":
									desc = childNode.InnerText;
									break;
								case "author":
									authorRec = ParseAtomAuthor(childNode);
									break;
								case "content":
									contentRec = ParseAtomContent(childNode);
									break;
								case "wfw:commentrss":
									commentFeedUrl = childNode.InnerText;
									break;
								case "content:encoded":
									contentEncoded = childNode.InnerText;
									break;
								case "media:group" : //This element may be present to list all of the MRSS elements that apply to the content that follows. This allows for nesting multiple MRSS elements within a group so they all apply to the same content. This element is not required if only one MRSS element is to be applied.
									mediaRec = ParseMediaGroup(childNode);
									break;
								}
							}
							else if (childNode is System.Xml.XmlAttribute)
							{
								if (childNode.Name == "logo")
								{
									string logo = childNode.Value;
								}
							}
						}

						if (!string.IsNullOrEmpty(title))
						{
							// An Atom entry needs only a title. Url is its alternate link, and
							// Author stays empty. Link targets are in Links, which is null when the
							// entry has no link, and author details are in AuthorRec.
							output.Add(new RssItemRecord() {
								Id = id,
								Title = title,
								Url = url,
								PubDate = pubDate,
								Description = desc,
								Author = author,
								CommentsFeedUrl = commentFeedUrl,
								ContentEncoded = contentEncoded,
								MediaRecord = mediaRec,
								AuthorRec = authorRec,
								Links = linkRecords,
								ContentRec = contentRec
							});
						}
					}
				}
				return output;
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return null;
			}
		}

		public static string downloadAsset(string filePathFull)
		{
			try
			{
				//Asset mgr on the current activity.
				using (StreamReader sr = new StreamReader ( SettingsAccessor.CurrentActivity.Assets.Open (filePathFull))) {
					return sr.ReadToEnd ();
				}
			} 
			catch (Exception) 
			{
				// Any failure returns the literal text "fail" rather than throwing.
				return ("fail");
			}
		}

		// workhorse for downloading xml from offline file
		public static string DownloadLocalXmlFile(string filePathFull)
		{
			if (File.Exists(filePathFull))
			{
				try
				{
    				return File.ReadAllText(filePathFull);
				}
				catch (Exception e)
				{
					Logger.LogException(e);
				}
			}

			// A missing or unreadable file gives an empty string, which the feed loader treats as
			// no data.
			return "";
		}

		// workhorse for downloading rss in raw string form
		public static string DownloadWebTextFile(string remoteFilename)
		{
			int bytesCount = 0;

			// HINT: if you ever get the error InvalidOperationException (ErrorModel:ProtocolViolationException) "This operation cannot be performed on a Get or Head request."
			// This might be because your URL is 404-ing and thus there is no response. Not about GET or HEAD request methods!

			Stream objStream = null;
			StringBuilder strBuilder = new StringBuilder();

			HttpWebResponse response = null;

			try
			{
				HttpWebRequest objRequest = (HttpWebRequest)HttpWebRequest.Create(remoteFilename); //HttpWebRequest

				if (objRequest != null)
				{
					//facebook hack it really needed the useragent hack
					if (remoteFilename.ToLower().Contains("facebook.com"))
					{
						// Only URLs containing the host checked above get a browser user agent and
						// Accept header. All other requests use the defaults.
						objRequest.UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 6.1; en-US; rv:1.9.2.15) Gecko/20110303 Firefox/3.6.15 GTB7.1";
						objRequest.Accept = "text/html, application/xhtml+xml, */*";
					}

					// GetResponse throws a WebException for error statuses such as 404, and a
					// broken or short body throws below. The exception is logged, and the method
					// returns an empty string, never part of the text.
					response = (HttpWebResponse)objRequest.GetResponse();

					if (response != null)
					{
						int ReadBufferSize = 1024;
						objStream = response.GetResponseStream();
						byte[] bytesText = new byte[ReadBufferSize];
						// One decoder kept across reads holds a multi-byte UTF-8 character that
						// straddles two reads.
						Decoder decoder = Encoding.UTF8.GetDecoder();
						char[] charsText = new char[Encoding.UTF8.GetMaxCharCount(ReadBufferSize)];
						// The value starts at 1 only so the loop is entered. Read returns 0 at the
						// end of the stream.
						int bytesRead = 1;
						while (bytesRead > 0)
						{
							bytesRead = objStream.Read(bytesText, 0, bytesText.Length);
							int charsRead = decoder.GetChars(bytesText, 0, bytesRead, charsText, 0);
							strBuilder.Append(charsText, 0, charsRead);
							bytesCount += bytesRead;
						}
						// A connection dropped before the announced length ends the stream without
						// an error, so a shorter body is failed here.
						if (response.ContentLength > bytesCount)
							throw new IOException("The connection closed before the whole response was read.");
					}
				}
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				strBuilder.Clear();
			}
			finally
			{
				if (response != null) response.Close();
				if (objStream != null) objStream.Close();
			}

			return strBuilder.ToString ();
		}

		public static RssItemRecord GetRssItemExtra(RssItemRecord rssItemRecordBefore, IFeedArticlePageParser parser)
		{
			// Article extras are cached under the article URL, in the same cache as the feed
			// lists. The type check below stops a feed list stored under the same key from being
			// cast to a record.
			string keySpecificItemContent = rssItemRecordBefore.Url;


            CacheRecord result = _cache.GetValueRaw(keySpecificItemContent);
			RssItemRecord outputRecord = null;
			
			if (result != null)
			{
				if (result.Value.GetType() == typeof(RssItemRecord))
				{
					outputRecord = (RssItemRecord)result.Value;
				}
				if (!result.IsExpired)
				{
					return outputRecord;
				}
			}

			RssItemRecord newRecord = DownloadRssItemExtra(rssItemRecordBefore, parser);
			// A null parse result is not cached. The stale record, or null, is returned, and the
			// next call tries again.
			if (newRecord != null)
			{
                _cache.Add(keySpecificItemContent, newRecord, Settings.PersistentCacheDataLifeSpan);
				return newRecord;
			}
			return outputRecord;
		}

		private static RssItemRecord DownloadRssItemExtra(RssItemRecord rssItemRecordBefore, IFeedArticlePageParser parser)
		{
			try
			{
				string xmlContents = DownloadWebTextFile(rssItemRecordBefore.Url);

				if (string.IsNullOrEmpty(xmlContents))
				{
					Logger.WriteLine("Warning: DownloadRssItemExtra() returned nothing for this RSS feed.");
					return null;
				}
               // The parser receives the original item and the raw page text. Any exception it
               // throws is logged and gives null.
               return parser.ParseArticlePage(rssItemRecordBefore, xmlContents);
			}
			catch (Exception e)
			{
				Logger.LogException(e);
				return null;
			}
		}

    }
}
