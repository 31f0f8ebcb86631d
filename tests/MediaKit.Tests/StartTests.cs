/*
 * Checks a fresh start: the top-level screen with its join and donate buttons, a join tap that
 * raises a VIEW intent for an http link, paging to page 1 of 5, the menu's five items, and the
 * Pages dialog opened from menu item 1.
 */
using Xunit;

namespace MediaKit.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsWelcomeCategoriesMenuAndPagesDialog()
		{
			string output = Phone.Run("tap buttonVelrivanJoinLink", "page viewpager 1", "menu", "menu 1");

			Assert.Contains("activity: TopLevelActivity", output);
			Assert.Contains("Button buttonVelrivanDonateLink: Donate", output);
			Assert.Contains("VIEW http", Phone.ScreenAfter(output, "tap buttonVelrivanJoinLink"));

			string category = Phone.ScreenAfter(output, "page viewpager 1");
			Assert.Contains("ViewPager viewpager: page 1 of 5", category);
			Assert.Contains("About the Embassy", category);

			string menu = Phone.ScreenAfter(output, "menu");
			foreach (string item in new[] { "Home", "Pages", "About", "Embassy News", "Favorites" })
				Assert.Contains(item, menu);

			string pages = Phone.ScreenAfter(output, "menu 1");
			Assert.Contains("Pages", pages);
			Assert.Contains("Flickr", pages);
			Assert.Contains("Contact Us", pages);
		}
	}
}
