/*
 * End-to-end checks of the feed pages. Each test drives the app through Phone.Run with a script of
 * page, item, menu, tap and back steps, then reads the screen printed after a chosen step with
 * Phone.ScreenAfter. The tests cover a news list and swiping between its articles, the social and
 * video lists, a list whose download fails, sharing and opening links, and the favorites toggle.
 * Tests that need other server data build a folder with Phone.NewRunFolder and hand it to
 * Phone.RunServedFrom. Assertions match substrings, so exact labels and row numbering in the
 * printed screen matter.
 */
using System.IO;
using Xunit;

namespace MediaKit.Tests
{
	public class FeedPageTests
	{
		[Fact]
		public void NewsListOpensArticleAndSwipesToTheNext()
		{
			// One run: feed_list 0 opens the news list, listView1 0 opens its first article, pager
			// 1 swipes to the second article and menu 4 shares it.
			string output = Phone.Run("page viewpager 2", "item feed_list 0", "item listView1 0", "page pager 1", "menu 4");

			// Each step's screen is cut out of the single output, so every step of the run can be
			// checked on its own.
			string list = Phone.ScreenAfter(output, "item feed_list 0");
			Assert.Contains("TextView list_title: Embassy News", list);
			Assert.Contains("0: Visa Section Extends Its Opening Hours | January 15, 2024", list);
			Assert.Contains("1: Trade Mission Signs €40 Million in Agreements | January 11, 2024", list);

			string article = Phone.ScreenAfter(output, "item listView1 0");
			Assert.Contains("activity: ArticleDetailsPagesGalleryActivity", article);
			Assert.Contains("html: Visa Section Extends Its Opening Hours January 15, 2024", article);
			Assert.Contains("From January 22 the visa section is open from 8 a.m. to 5 p.m.", article);

			string next = Phone.ScreenAfter(output, "page pager 1");
			// Pager index 1 shows the label 2 / 4, which counts from one over the four items of
			// the news feed.
			Assert.Contains("TextView pageNumberLabel: 2 / 4", next);
			Assert.Contains("html: Trade Mission Signs €40 Million in Agreements January 11, 2024", next);
			// The shared text is the article's HTML as plain text, followed by its link.
			Assert.Contains("joined this year's trade mission, signing agreements worth €40 million. http://news.embassy.example/articles/trade-mission.html",
				Phone.ScreenAfter(output, "menu 4"));
		}

		[Fact]
		public void FacebookListShowsItsPostsTitlesAndDates()
		{
			// The run and ScreenAfter name the same step, so the screen checked is the one just
			// after the list opens.
			string page = Phone.ScreenAfter(Phone.Run("page viewpager 3", "item feed_list 1"), "item feed_list 1");

			Assert.Contains("FacebookListPage -", page);
			Assert.Contains("ListView listView1: 3 rows", page);
			Assert.Contains("0: Town hall with students this Thursday at 4 p.m. | January 17, 2024", page);
			Assert.Contains("2: Merci à tous who joined our French-language book fair! | January 8, 2024", page);
		}

		[Fact]
		public void VideoListShowsAnUploadWithoutMediaGroup()
		{
			// A fresh data folder whose only file is an Atom uploads feed with one entry: title,
			// published date and alternate link, with no media group.
			string data = Phone.NewRunFolder();
			Directory.CreateDirectory(Path.Combine(data, "video.embassy.example", "feeds"));
			File.WriteAllText(Path.Combine(data, "video.embassy.example", "feeds", "uploads.rss"),
				"<feed xmlns=\"http://www.w3.org/2005/Atom\"><title>Uploads by the Embassy</title><entry><title>Embassy Open Day</title>" +
				"<published>2024-01-20T10:00:00Z</published><link rel=\"alternate\" href=\"http://video.embassy.example/watch?v=vid004\" /></entry></feed>");

			string page = Phone.ScreenAfter(Phone.RunServedFrom(data, Phone.NewRunFolder(), false, "page viewpager 3", "item feed_list 2"), "item feed_list 2");

			Assert.Contains("YoutubeListPage -", page);
			// The row still shows the title and the published date as month day, year, taken from
			// the entry's published element alone.
			Assert.Contains("0: Embassy Open Day | January 20, 2024", page);
		}

		[Fact]
		public void FeedPageWhoseDownloadFailsHidesItsSpinner()
		{
			// Both folders are new and empty, so the served data has no news feed and its download
			// fails.
			string page = Phone.ScreenAfter(Phone.RunServedFrom(Phone.NewRunFolder(), Phone.NewRunFolder(), false, "page viewpager 2", "item feed_list 0"), "item feed_list 0");

			Assert.Contains("TextView list_title: Embassy News", page);
			// No ProgressBar in the printed screen means the spinner was hidden after the failure,
			// while the page title still shows.
			Assert.DoesNotContain("ProgressBar", page);
		}

		[Fact]
		public void ArticleSharesAndOpensAndVideoRowOpensItsPlayer()
		{
			// Gallery page 3 lists Twitter at feed_list 0: its second tweet is opened, shared with
			// menu 4 and opened with menu 5; after back, viewpager 2 swipes to the video list and
			// its third row is opened.
			string output = Phone.Run("page viewpager 3", "item feed_list 0", "item listView1 1", "menu 4", "menu 5",
				"back", "page viewpager 2", "item listView1 2");

			// The share's subject is the tweet title and its text begins with the tweet body; the
			// next assertion checks that the same text also ends with the status link.
			Assert.Contains("SEND subject=Embassy: Join us tonight for a free jazz concert at the cultural center! text=Join us tonight",
				Phone.ScreenAfter(output, "menu 4"));
			Assert.Contains("http://twitter.embassy.example/embassy/status/1000", Phone.ScreenAfter(output, "menu 4"));
			Assert.Contains("VIEW http://twitter.embassy.example/embassy/status/1000", Phone.ScreenAfter(output, "menu 5"));
			Assert.Contains("VIEW http://video.embassy.example/watch?v=vid003", Phone.ScreenAfter(output, "item listView1 2"));
		}

		[Fact]
		public void FavoritesButtonAddsAndRemovesThePage()
		{
			// Favorites start empty; the news page is added with btnFavAdd. After back, the
			// favorites page is opened again, its only row is opened and btnFavAdd removes it.
			string output = Phone.Run("page viewpager 4", "page viewpager 2", "item feed_list 0", "tap btnFavAdd", "back",
				"page viewpager 4", "item feed_list 0", "tap btnFavAdd", "back");

			Assert.Contains("toast: Added Embassy News to favorites", output);
			// These checks hold only if ScreenAfter reads the screen after the last step with that
			// name: the second viewpager 4 shows the one added row, and the last back shows the
			// emptied list.
			string favorites = Phone.ScreenAfter(output, "page viewpager 4");
			Assert.Contains("ListView feed_list: 1 rows", favorites);
			Assert.Contains("0: Embassy News", favorites);

			Assert.Contains("toast: Removed Embassy News from favorites", Phone.ScreenAfter(output, "tap btnFavAdd"));
			string after = Phone.ScreenAfter(output, "back");
			Assert.Contains("TextView pages_in_category_header: Favorites", after);
			Assert.Contains("ListView feed_list: 0 rows", after);
		}
	}
}
