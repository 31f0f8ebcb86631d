/*
 * Checks the feed code the pages rely on, below the screens. Parse hands a file from
 * stubs/server/data to DataAccessor2 as an offline feed, so the RSS and Atom tests need no server.
 * HtmlTagsRemover's HTML-to-text conversion is reached by reflection through AsText. The download
 * tests use Serve, which binds an HttpListener to a free loopback port and answers every request
 * with one body, whole or cut in half and aborted. This checks how DataAccessor2 and
 * HttpDownloader decode text and how they handle short reads.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Brirorex.Mobile.Framework;
using Xunit;

namespace MediaKit.Tests
{
	/// <summary>
	/// The feed rules beneath the feed jobs: DataAccessor2 parsing the replacement's feeds (read as
	/// the app reads an offline feed file), the title filter, HTML made plain text, and the
	/// downloads' decoding and failures.
	/// </summary>
	public class FeedRuleTests
	{
		static List<RssItemRecord> Parse(string dataFile)
		{
			// The same data files the served app runs read, taken straight from the repository.
			string path = Path.Combine(Phone.RepoRoot, "stubs", "server", "data", dataFile);
			// With UsesInternalXmlFile set, the path is read as a local file instead of being
			// downloaded.
			return DataAccessor2.DownloadRssFeedGenericForceUpdate2(new RssFeedDefinition("feed", path) { UsesInternalXmlFile = true });
		}

		[Fact]
		public void Rss20ItemsCarryTheirFieldsEnclosureAndMediaGroup()
		{
			List<RssItemRecord> news = Parse("news.embassy.example/rss.xml");
			Assert.Equal(4, news.Count);
			RssItemRecord visa = news[0];
			Assert.Equal("Visa Section Extends Its Opening Hours", visa.Title);
			Assert.Equal("http://news.embassy.example/articles/visa-hours.html", visa.Url);
			// PubDate keeps the feed's date text as written, not a parsed date.
			Assert.Equal("Mon, 15 Jan 2024 09:30:00 GMT", visa.PubDate);
			Assert.Equal("Consular Section", visa.Author);
			Assert.Equal("The visa section is now open until 5 p.m. on weekdays.", visa.Description);
			Assert.Contains("<b>8 a.m. to 5 p.m.</b>", visa.ContentEncoded);
			// When an RSS item has content:encoded, RichDescription is that content rather than
			// the shorter description.
			Assert.Equal(visa.ContentEncoded, visa.RichDescription);
			Assert.Equal("http://news.embassy.example/images/visa.png", visa.Enclosure.Url);
			Assert.Equal("image/png", visa.Enclosure.Type);
			Assert.Contains("worth €40 million", news[1].RichDescription);
			// The fourth item has no enclosure, and Enclosure is then null, not an empty record.
			Assert.Null(news[3].Enclosure);

			// This repository feed carries a media group, unlike the one the video list page test
			// writes for itself.
			RssItemRecord video = Parse("video.embassy.example/feeds/uploads.rss")[0];
			Assert.Equal("vid001", video.MediaRecord.YoutubeVideoId);
			Assert.Equal("http://video.embassy.example/watch?v=vid001", video.MediaRecord.Player);
			Assert.Equal("http://video.embassy.example/v/vid001.3gp", video.MediaRecord.GetVideoUrl());
			Assert.Equal(95, video.MediaRecord.GetDefaultMediaContent().Durration);
			Assert.Equal("http://video.embassy.example/vi/vid001/default.jpg", video.MediaRecord.GetDefaultThumbnail().Url);
			Assert.Equal("The ambassador's wishes for 2024.", video.MediaRecord.Description.Text);
		}

		[Fact]
		public void AtomEntriesCarryTheirAlternateAndImageLinksAndAuthor()
		{
			List<RssItemRecord> tweets = Parse("twitter.embassy.example/statuses/embassy.atom");
			Assert.Equal(3, tweets.Count);
			RssItemRecord concert = tweets[1];
			Assert.Equal("Embassy: Join us tonight for a free jazz concert at the cultural center!", concert.Title);
			// Atom dates likewise stay as the feed's ISO 8601 text.
			Assert.Equal("2024-01-14T17:00:00Z", concert.PubDate);
			Assert.Equal("http://twitter.embassy.example/embassy/status/1000", concert.Url);
			// Links keeps every link of the entry: the alternate one also becomes Url, and the
			// image one is found by its rel.
			Assert.Equal("http://twitter.embassy.example/profile/embassy.png", concert.Links.Single(l => l.Rel == "image").Href);
			Assert.Equal("Embassy", concert.AuthorRec.Name);
			Assert.Equal("http://twitter.embassy.example/embassy", concert.AuthorRec.Uri);
			Assert.Equal("html", concert.ContentRec.Type);
			// RichDescription ends with the entry's HTML content, including the media image tag.
			Assert.EndsWith("<img src=\"http://twitter.embassy.example/media/concert.jpg\" />", concert.RichDescription);
		}

		[Fact]
		public void AVideoPageIsReadAsAYoutubeFeed()
		{
			// A page record's Youtube type maps to the framework's Youtube feed type, so a video
			// page is parsed as a video feed.
			Assert.Equal(FeedDefinition.eFeedType.Youtube, QuavoDex.EmbassyPageToFeedPageConversion.GetFeedType(QuavoDex.EmbassyPageRecord.eFeedType.Youtube));
		}

		[Fact]
		public void TitleFilteredStripsTagsAndEntities()
		{
			// Padding, tags and the &amp;, &nbsp; and &quot; entities: TitleFiltered trims the
			// text, drops the tags and decodes the entities, with &nbsp; becoming a plain space.
			var item = new RssItemRecord { Title = "  <b>Trade</b> &amp; Tourism&nbsp;&quot;Fair&quot; <i>2024</i> " };
			Assert.Equal("Trade & Tourism \"Fair\" 2024", item.TitleFiltered);
		}

		/// <summary>HTML as the app turns it into plain text (for titles and shared articles).</summary>
		static string AsText(string html)
		{
			// The type is looked up by name in RssItemRecord's assembly, and its static
			// ConvertHtmlToAsciiText2 is invoked with the HTML as the only argument.
			return (string)typeof(RssItemRecord).Assembly.GetType("Brirorex.Mobile.Framework.HtmlTagsRemover")
				.GetMethod("ConvertHtmlToAsciiText2").Invoke(null, new object[] { html });
		}

		[Fact]
		public void ArticleOfTenThousandParagraphsBecomesText()
		{
			// On a thread with the 1 MB stack a phone gives its threads.
			string text = null;
			// Each <p>Line</p> must come out as Line followed by two newlines, 10,000 times over,
			// within this thread's stack.
			var thread = new Thread(() => text = AsText(string.Concat(Enumerable.Repeat("<p>Line</p>", 10000))), 1024 * 1024);
			thread.Start();
			// Join makes sure text is read only after the thread has set it.
			thread.Join();
			Assert.Equal(string.Concat(Enumerable.Repeat("Line\n\n", 10000)), text);
		}

		[Fact]
		public void NumericReferencesBecomeTheirCharacters()
		{
			// Decimal references above 255, as in the last two, must decode as well as the
			// apostrophe and é.
			Assert.Equal("The Ambassador's visit to Café Kovačić", AsText("The Ambassador&#39;s visit to Caf&#233; Kova&#269;i&#263;"));
		}

		[Fact]
		public void LineBreaksBetweenWordsPartThem()
		{
			// Both \n and \r\n between words become a single space.
			Assert.Equal("Open from 8 a.m. to 5 p.m.", AsText("Open from\n8 a.m. to\r\n5 p.m."));
		}

		[Fact]
		public void ScriptAndStyleBlocksInCapitalsLeaveNoCode()
		{
			// Tag names match regardless of case, and the contents of script and style elements
			// are dropped rather than kept as text.
			Assert.Equal("Visa hours", AsText("<SCRIPT>track();</SCRIPT>Visa <Style>p { margin: 0 }</Style>hours"));
		}

		[Fact]
		public void ALessThanSignWithNoTagAfterItStaysWithItsText()
		{
			// A < followed by a space stays as text instead of opening a tag that would swallow
			// the rest of the sentence.
			Assert.Equal("Visa fees for children < 12 are waived", AsText("<b>Visa</b> fees for children < 12 are waived"));
		}

		/// <summary>Answers each request at the url it returns with body; cut: the connection drops halfway through it.</summary>
		static string Serve(HttpListener listener, byte[] body, bool cut)
		{
			// Port 0 lets the system pick a free port. The probe is stopped at once so that
			// HttpListener can take that same port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			listener.Prefixes.Add(url);
			listener.Start();
			Task.Run(() =>
			{
				while (listener.IsListening)
				{
					// GetContext blocks until a request arrives, and the loop serves requests for
					// as long as the listener is listening.
					HttpListenerContext context = listener.GetContext();
					// The full length is always announced. In the cut case, for example, 8000
					// bytes are promised, 4000 are sent and the connection is aborted, so the
					// client sees a short body.
					context.Response.ContentLength64 = body.Length;
					context.Response.OutputStream.Write(body, 0, cut ? body.Length / 2 : body.Length);
					if (cut)
						context.Response.Abort();
					else
						context.Response.Close();
				}
			});
			return url;
		}

		[Fact]
		public void DownloadDecodesCharactersThatStraddleTheOneKilobyteReads()
		{
			// 2- and 3-byte characters in turn, so the 1 KB read boundaries fall inside characters.
			string text = string.Concat(Enumerable.Repeat("é€", 1200));
			using (var listener = new HttpListener())
			{
				string url = Serve(listener, Encoding.UTF8.GetBytes(text), false);
				// Each é€ pair is 2 + 3 = 5 bytes, so there are 6000 bytes in all. The first
				// 1024-byte boundary falls after two of the three bytes of the € in the 205th
				// pair, and the decoded text must still match exactly.
				Assert.Equal(text, DataAccessor2.DownloadWebTextFile(url + "feed.xml"));
			}
		}

		[Fact]
		public void TextDownloadsCutShortGiveNoText()
		{
			using (var listener = new HttpListener())
			{
				// Half the body arrives before the abort, and both text downloads must return an
				// empty string rather than the partial 4000 characters.
				string url = Serve(listener, Encoding.UTF8.GetBytes(new string('a', 8000)), true);
				Assert.Equal("", DataAccessor2.DownloadWebTextFile(url + "feed.xml"));
				Assert.Equal("", HttpDownloader.DownloadWebTextFile(url + "page.html"));
			}
		}

		[Fact]
		public void DownloadsToFilesCutShortFailAndLeaveNoFile()
		{
			string folder = Phone.NewRunFolder();
			string text = Path.Combine(folder, "page_html"), text2 = Path.Combine(folder, "page2_html"), image = Path.Combine(folder, "seal_png");
			using (var listener = new HttpListener())
			{
				string url = Serve(listener, Encoding.UTF8.GetBytes(new string('a', 8000)), true);
				Assert.False(HttpDownloader.DownloadTextFileToLocalFile2(url + "page.html", text2));
				Assert.False(HttpDownloader.DownloadTextFileToLocalFile(url + "page.html", text));
				// Each of the three file downloads gets the cut body and must report false.
				Assert.False(HttpDownloader.DownloadFileToLocalFile(url + "seal.png", image));
			}
			// No partial file may be left at any of the three targets.
			Assert.False(File.Exists(text2));
			Assert.False(File.Exists(text));
			Assert.False(File.Exists(image));
		}

		[Fact]
		public void TextDownloadsToAnExistingFileReplaceIt()
		{
			string file = Path.Combine(Phone.NewRunFolder(), "page_html");
			File.WriteAllText(file, "old page");
			using (var listener = new HttpListener())
			{
				string url = Serve(listener, Encoding.UTF8.GetBytes("new page"), false);
				// Both text writers must replace the old content entirely, leaving exactly the new
				// body.
				Assert.True(HttpDownloader.DownloadTextFileToLocalFile(url + "page.html", file));
				Assert.Equal("new page", File.ReadAllText(file));
				Assert.True(HttpDownloader.DownloadTextFileToLocalFile2(url + "page.html", file));
				Assert.Equal("new page", File.ReadAllText(file));
			}
		}
	}
}
