/*
 * Drives the settings and setup screens with Phone.Run command sequences and checks the screen
 * text Phone.ScreenAfter returns for each command. The third test writes a cached selection into a
 * run folder before starting the app there with Phone.RunIn, so that state must exist before the
 * run begins.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Brirorex.Mobile.Framework;
using QuavoDex;
using Xunit;

namespace MediaKit.Tests
{
	public class SetupScreenTests
	{
		[Fact]
		public void SettingsSelectCountryListsEmbassiesAndReturnsToSettings()
		{
			// "menu 2" then "menu 3" reach settings. The country screen is opened twice, once to
			// pick item 0 and once to leave it with back.
			string output = Phone.Run("menu 2", "menu 3", "tap btn_select_country", "item embassyListView 0", "tap btn_select_country", "back");

			Assert.Contains("0: United States", Phone.ScreenAfter(output, "tap btn_select_country"));
			Assert.Contains("activity: SettingsPageActivity", Phone.ScreenAfter(output, "item embassyListView 0"));
			// Settings closes itself when the embassy screen is cancelled.
			Assert.Contains("activity: AboutPageActivity", Phone.ScreenAfter(output, "back"));
		}

		[Fact]
		public void SettingsSelectLanguageListsEnglishAndGoesToTopLevel()
		{
			string output = Phone.Run("menu 2", "menu 3", "tap btn_select_language", "item languageListView 0");

			Assert.Contains("0: English", Phone.ScreenAfter(output, "tap btn_select_language"));
			Assert.Contains("activity: TopLevelActivity", Phone.ScreenAfter(output, "item languageListView 0"));
		}

		[Fact]
		public void StoredEmbassyNotInTableLeadsThroughBothSetupScreens()
		{
			// The stored selection, as the app's PersistentCache2 keeps it in the run's HOME.
			string run = Phone.NewRunFolder();
			string cache = Path.Combine(run, "BelmeVo", "Cache");
			Directory.CreateDirectory(cache);
			// The file is named by the MD5 hash of the record's key plus the .PersistantCache
			// suffix. The record stores embassy id 9999 with en-us as its language.
			using (Stream file = File.Create(Path.Combine(cache, Md5HashUtility.getMd5Hash("AppSelectionsData") + ".PersistantCache")))
				new BinaryFormatter().Serialize(file, new CacheRecord("AppSelectionsData", new AppSelectionsData { EmbassyId = "9999", LanguageCode = "en-us", Category = "" }));

			string output = Phone.RunIn(run, "back", "item embassyListView 0", "item languageListView 0");

			// The text before the first "> back" is the startup screen. If that marker were
			// missing, IndexOf would return -1 and Substring would throw.
			Assert.Contains("Step 1 of 2: Select Embassy", output.Substring(0, output.IndexOf("> back")));
			// With no embassy stored, Controller shows the embassy screen again.
			Assert.Contains("Step 1 of 2: Select Embassy", Phone.ScreenAfter(output, "back"));
			string language = Phone.ScreenAfter(output, "item embassyListView 0");
			Assert.Contains("Step 2 of 2: Select Language", language);
			Assert.Contains("0: English", language);
			Assert.Contains("activity: TopLevelActivity", Phone.ScreenAfter(output, "item languageListView 0"));
		}
	}
}
