/*
 * Checks About, Settings and download-all-for-offline through scripted runs and their effects on
 * the run folder: the usage log, the DownloadsCache of images and pages, and the Cache of feeds.
 * The cancelling test prints screens while the download is still running, then splits the output
 * around its back step. The last test calls DataSyncManager's private image rewrite by reflection
 * and reads the static ImagesToDownload queue it fills.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using QuariNix;
using Xunit;

namespace MediaKit.Tests
{
	/// <summary>
	/// About, Settings and "download all for offline use" (DataSyncOperator over DataSyncManager).
	/// </summary>
	public class SettingsTests
	{
		[Fact]
		public void AboutShowsTheVersionAndCountsItsView()
		{
			string run = Phone.NewRunFolder();
			// Back to the top-level screen, whose CloseApp at the end writes the usage log.
			string output = Phone.RunIn(run, "menu 2", "back");

			string about = Phone.ScreenAfter(output, "menu 2");
			Assert.Contains("activity: AboutPageActivity", about);
			Assert.Contains("TextView WebAuthorVersion: Version 1.0", about);
			// The About view is logged in BelmeVo/UsageLogs/UsageLog.txt inside the run folder,
			// with the fields shown.
			Assert.Contains("ViewedAboutPage;6000;en-us@", File.ReadAllText(Path.Combine(run, "BelmeVo", "UsageLogs", "UsageLog.txt")));
		}

		[Fact]
		public void SettingsOpensFromAboutsMenuAndItsAboutButtonClosesIt()
		{
			// menu 2 opens About, and menu 3 there opens Settings.
			string output = Phone.Run("menu 2", "menu 3", "tap btn_about", "back");

			string settings = Phone.ScreenAfter(output, "menu 3");
			Assert.Contains("activity: SettingsPageActivity", settings);
			foreach (string button in new[] { "btn_select_country: Select Country", "btn_select_language: Select Language", "btn_about: About", "btn_download_all: Download all content" })
				Assert.Contains("Button " + button, settings);
			Assert.Contains("activity: AboutPageActivity", Phone.ScreenAfter(output, "tap btn_about"));
			// back from the About screen reached through Settings leads to the top-level screen,
			// so Settings was closed when About opened.
			Assert.Contains("activity: TopLevelActivity", Phone.ScreenAfter(output, "back"));
		}

		[Fact]
		public void DownloadAllCachesFeedsImagesAndPagesThenSaysSo()
		{
			string run = Phone.NewRunFolder();
			string output = Phone.RunIn(run, "menu 2", "menu 3", "tap btn_download_all");

			string done = Phone.ScreenAfter(output, "tap btn_download_all");
			Assert.Contains("message: The download of all embassy pages was completed.", done);
			// No progress line means the screen was printed after the download had ended.
			Assert.DoesNotContain("progress:", done);

			string cache = Path.Combine(run, "BelmeVo", "DownloadsCache");
			// Cached paths turn dots into underscores and keep the folders:
			// news.embassy.example/images/visa.png becomes news_embassy_example/images/visa_png.
			foreach (string image in new[] { "news_embassy_example/images/visa_png", "blog_embassy_example/images/market_jpg", "www_embassy_example/images/seal_png" })
				Assert.True(File.Exists(Path.Combine(cache, image)), image);
			// Cached pages point their images at the cached relative paths.
			Assert.Contains("<img src=\"www_embassy_example/images/seal_png\"", File.ReadAllText(Path.Combine(cache, "www_embassy_example", "about_html")));
			Assert.True(File.Exists(Path.Combine(cache, "www_embassy_example", "contact_html")));

			// The news feed is kept in the app's cache with its articles' bodies pointing at the cached images.
			string feeds = string.Concat(Directory.GetFiles(Path.Combine(run, "BelmeVo", "Cache")).Select(f => Encoding.UTF8.GetString(File.ReadAllBytes(f))));
			Assert.Contains("http://news.embassy.example/rss.xml", feeds);
			Assert.Contains("<img src=\"news_embassy_example/images/visa_png\"", feeds);
		}

		[Fact]
		public void CancellingTheProgressDialogStopsTheDownloadAndASecondOneCachesEveryImage()
		{
			// The device's wait for idle is cut short, so the screen is printed while the download runs.
			string run = Phone.NewRunFolder();
			string output = Phone.RunWith(null, run, false, "0.3", "menu 2", "menu 3", "tap btn_download_all", "back", "menu", "menu", "menu", "menu", "menu",
				"tap btn_download_all", "menu", "menu", "menu", "menu", "menu");

			// ScreenAfter would find the last download tap. The output is therefore cut at the
			// first back to see the running download, and then between back and the second tap to
			// see the cancellation.
			int back = output.IndexOf("> back"), again = output.LastIndexOf("> tap btn_download_all");
			string running = Phone.ScreenAfter(output.Substring(0, back), "tap btn_download_all");
			Assert.Contains("message: Downloading all embassy pages...", running);
			Assert.True(System.Text.RegularExpressions.Regex.IsMatch(running, @"progress: \d+/\d+\n"), running);

			string after = output.Substring(back, again - back);
			Assert.Contains("message: The download was cancelled.", after);
			Assert.DoesNotContain("was completed", after);

			// The second download rewrites the cached feed from its own HTML, so its images are fetched too.
			string cache = Path.Combine(run, "BelmeVo", "DownloadsCache");
			// trade_jpg, which the completed-download test does not check, must be present after
			// the second download.
			foreach (string image in new[] { "news_embassy_example/images/visa_png", "news_embassy_example/images/trade_jpg", "blog_embassy_example/images/market_jpg", "www_embassy_example/images/seal_png" })
				Assert.True(File.Exists(Path.Combine(cache, image)), image);
		}

		[Fact]
		public void ImagesOfArticleHtmlAreQueuedAndPointAtTheirCachedFiles()
		{
			// ImagesToDownload is static and shared, so it is cleared first and then holds only
			// this call's images.
			MethodInfo rewrite = typeof(DataSyncManager).GetMethod("ProcessImagesForRssItemDescriptionHtml", BindingFlags.NonPublic | BindingFlags.Static);
			DataSyncManager.ImagesToDownload.Clear();

			string html = (string)rewrite.Invoke(null, new object[] { "<p><IMG alt=\"a\" src=\"http://news.example/img/a.png?w=10\"></p><p><img src=\"https://b.example/b.jpg\" /></p>" });
			Assert.Equal("<p><img alt=\"a\" src=\"news_example/img/a_png/w/10\"></p><p><img src=\"b_example/b_jpg\"></p>", html.Trim());
			// Sources are queued in document order with their original URLs.
			Assert.Equal(new[] { "http://news.example/img/a.png?w=10", "https://b.example/b.jpg" }, DataSyncManager.ImagesToDownload.Select(i => i.SourceUrl));

			string plain = "<p>No images here.</p>";
			// HTML without an img tag comes back as the very same string instance.
			Assert.Same(plain, rewrite.Invoke(null, new object[] { plain }));
		}
	}
}
