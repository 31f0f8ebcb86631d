/*
 * Tests how the app queues usage records in BelmeVo/UsageLogs/UsageLog.txt and uploads them, with
 * tracking.log in the run folder showing what was sent. The helpers prepare a folder before
 * Phone.RunIn starts the app in it. Each test then compares what was sent with what is left in the
 * usage log.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace MediaKit.Tests
{
	public class UsageTrackingTests
	{
		static string UsageLog(string run) { return Path.Combine(run, "BelmeVo", "UsageLogs", "UsageLog.txt"); }

		static string TrackingLog(string run) { return Path.Combine(run, "tracking.log"); }

		/// <summary>Stands for the passing of time: the app's last upload (Settings.LastTrackDate) was that many minutes ago.</summary>
		static void LastTrackedAgo(string run, int minutes)
		{
			string path = Path.Combine(run, "shared_prefs", "MediaKitSettings.xml");
			var prefs = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("map"));
			// Any earlier LastTrackDate entry is removed first, so repeated calls leave exactly
			// one.
			prefs.Root.Elements("string").Where(e => (string)e.Attribute("name") == "LastTrackDate").Remove();
			prefs.Root.Add(new XElement("string", new XAttribute("name", "LastTrackDate"), DateTime.Now.AddMinutes(-minutes).ToString()));
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			prefs.Save(path);
		}

		static void WriteUsageLog(string run, params string[] actions)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(UsageLog(run)));
			// Each action becomes one "action@time" line. An action containing a newline therefore
			// spans two lines, and only the last of them holds an '@'.
			File.WriteAllText(UsageLog(run), string.Concat(actions.Select(a => a + "@" + DateTime.Now + "\n")));
		}

		[Fact]
		public void RecordsOfOneRunAreSentAtALaterStartAndLeaveTheUsageLog()
		{
			string run = Phone.NewRunFolder();
			Phone.RunIn(run, "page viewpager 1");
			// The first run only records: nothing is sent, and the category view is logged with
			// its page title.
			Assert.False(File.Exists(TrackingLog(run)));
			Assert.Contains("ViewedCategoryPage;6000;en-us;About Us@", File.ReadAllText(UsageLog(run)));

			LastTrackedAgo(run, 11);
			string output = Phone.RunIn(run, "page viewpager 2");
			Assert.Contains("activity: TopLevelActivity", output);
			Assert.DoesNotContain("! crash", output);

			string sent = File.ReadAllText(TrackingLog(run));
			foreach (string action in new[] { "StartApp;6000;en-us", "ViewedWelcomePage;6000;en-us", "ViewedCategoryPage;6000;en-us;About Us", "CloseApp;6000;en-us" })
				Assert.Matches("action=" + action + @"\ttimeStamp=\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d\t.*\tdeviceID=[0-9a-f]{32}\tembassyID=00000000-0000-0000-0000-000000000000\t", sent);

			string left = File.ReadAllText(UsageLog(run));
			// After the upload, only the second run's records remain.
			Assert.DoesNotContain("About Us", left);
			Assert.Contains("StartApp;6000;en-us@", left);
			Assert.Contains("ViewedCategoryPage;6000;en-us;News@", left);
		}

		[Fact]
		public void UploadSendsTheUsageLogInCallsOfFifty()
		{
			string run = Phone.NewRunFolder();
			WriteUsageLog(run, Enumerable.Range(0, 120).Select(i => "Action" + i + ";6000;en-us").ToArray());
			LastTrackedAgo(run, 11);
			Phone.RunIn(run);

			string[] sent = File.ReadAllLines(TrackingLog(run));
			Assert.Equal(Enumerable.Range(0, 120).Select(i => "Action" + i + ";6000;en-us"), sent.Select(l => Regex.Match(l, "action=([^\t]*)").Groups[1].Value));
			// 120 records go out as calls of 50, 50 and 20. Each line states its call's size,
			// giving 100 lines of 50 then 20 lines of 20, in log order.
			Assert.Equal(Enumerable.Repeat("50", 100).Concat(Enumerable.Repeat("20", 20)), sent.Select(l => Regex.Match(l, @"records=(\d+)").Groups[1].Value));
			Assert.DoesNotContain("Action", File.ReadAllText(UsageLog(run)));
		}

		[Fact]
		public void UploadSendsAnActionHoldingAnAtWholeAndPassesALineWithoutOne()
		{
			string run = Phone.NewRunFolder();
			// The second action's title was written over two lines, so its first line has no '@'.
			WriteUsageLog(run, "ArticleWebPageOpened;6000;en-us;1;http://www.flickr.example/photos/12345678@N00/", "ArticleSharedByEmail;6000;en-us;First line\nsecond line");
			LastTrackedAgo(run, 11);
			Phone.RunIn(run);

			string sent = File.ReadAllText(TrackingLog(run));
			// The timestamp must begin with the current year, so the '@' inside the URL does not
			// end the action.
			Assert.Matches(@"action=ArticleWebPageOpened;6000;en-us;1;http://www.flickr.example/photos/12345678@N00/\ttimeStamp=" + DateTime.Now.Year + "-", sent);
			Assert.DoesNotContain("First line", File.ReadAllText(UsageLog(run)));
		}

		[Fact]
		public void UploadWaitsTenMinutesAndForTheNetwork()
		{
			string run = Phone.NewRunFolder();
			WriteUsageLog(run, "Earlier;6000;en-us");
			LastTrackedAgo(run, 9);
			Phone.RunIn(run);
			// With the last upload nine minutes back, nothing is sent.
			Assert.False(File.Exists(TrackingLog(run)));

			LastTrackedAgo(run, 11);
			string output = Phone.RunIn(run, true);
			Assert.Contains("activity: TopLevelActivity", output);
			Assert.DoesNotContain("! crash", output);
			// The run with the true flag must still start normally, yet send nothing and keep the
			// record.
			Assert.False(File.Exists(TrackingLog(run)));
			Assert.Contains("Earlier;6000;en-us@", File.ReadAllText(UsageLog(run)));
		}
	}
}
