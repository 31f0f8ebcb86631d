/*
 * One scripted run walks the app's menus. It opens the category gallery, goes Home, picks from the
 * Pages dialog, uses the shortcuts, Favorites and About, and checks the screen after selected
 * steps.
 */
using Xunit;

namespace MediaKit.Tests
{
	public class NavigationTests
	{
		[Fact]
		public void GalleryOpensPagesAndMenusReachHomeFavoritesShortcutsAndPages()
		{
			// The gallery holds Twitter, Facebook, YouTube and Flickr in that order. feed_list 1
			// opens it at Facebook (marks 1 of 4), and viewpager 0 swipes to Twitter.
			string output = Phone.Run(
				"page viewpager 3", "item feed_list 1", "page viewpager 0",
				"menu 0", "item feed_list 2", "menu 1", "dialog 8", "menu 3", "menu 4",
				"menu 2", "menu 5", "back", "menu 1", "dialog 7", "back", "menu 0");

			string picked = Phone.ScreenAfter(output, "item feed_list 1");
			Assert.Contains("activity: PagesInCategoryGalleryActivity", picked);
			Assert.Contains("CirclePageIndicator indicator: marks 1 of 4", picked);
			Assert.Contains("TextView list_title: Facebook", picked);
			Assert.Contains("TextView list_title: Twitter", Phone.ScreenAfter(output, "page viewpager 0"));

			// Home from the gallery leaves the category page whose list opens YouTube.
			string again = Phone.ScreenAfter(output, "item feed_list 2");
			Assert.Contains("marks 2 of 4", again);
			Assert.Contains("TextView list_title: YouTube", again);

			// dialog 8 picks an entry of the Pages dialog; the contact page opens in a web view
			// with an indicator marking 1 of 2.
			string web = Phone.ScreenAfter(output, "dialog 8");
			Assert.Contains("marks 1 of 2", web);
			Assert.Contains("TextView pageNumberLabel: Contact Us", web);
			Assert.Contains("WebView pageContentWebView: http://www.embassy.example/contact.html", web);

			Assert.Contains("TextView list_title: Embassy News", Phone.ScreenAfter(output, "menu 3"));

			string favorites = Phone.ScreenAfter(output, "menu 4");
			Assert.Contains("activity: TopLevelActivity", favorites);
			Assert.Contains("pages_in_category_header: Favorites", favorites);

			// From About: a shortcut, the Pages dialog and Home.
			Assert.Contains("TextView list_title: Twitter", Phone.ScreenAfter(output, "menu 5"));
			Assert.Contains("TextView pageNumberLabel: About the Embassy", Phone.ScreenAfter(output, "dialog 7"));
			Assert.Contains("activity: TopLevelActivity", Phone.ScreenAfter(output, "menu 0"));
		}
	}
}
