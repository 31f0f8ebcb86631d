/*
 * Runs the photo-set screens and the BelmeVo Flickr classes against the Python server in
 * stubs/server. FlickrServer is an xUnit class fixture. It starts server.py in a new run folder
 * and waits for the port and CA files the server writes. It then points WebRequest.DefaultWebProxy
 * at that port and accepts only certificates issued under that CA's name, so the app's HTTPS calls
 * pass through the server. Both settings are process-wide until Dispose restores them and kills
 * the server. Several tests serve a copy of the data without sets.json, so the set calls fail and
 * the retry dialog and cache can be checked.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using BelmeVo;
using Brirorex.Mobile.Framework;
using Xunit;

namespace MediaKit.Tests
{
	/// <summary>The replacement server started as stubs/start does, as this process's proxy, trusting its CA.</summary>
	public sealed class FlickrServer : IDisposable
	{
		readonly Process server;
		/// <summary>
		/// Captured when the fixture is built, so that Dispose can put back the proxy that was in
		/// effect before.
		/// </summary>
		readonly IWebProxy proxy = WebRequest.DefaultWebProxy;

		public FlickrServer()
		{
			string run = Phone.NewRunFolder();
			// bash -c receives the run folder as $0. exec replaces the shell with python3, so the
			// Process handle is the server itself and Kill stops it. Its output is appended to
			// server.out in that folder.
			server = Process.Start(new ProcessStartInfo("bash", "-c 'exec python3 stubs/server/server.py \"$0\" </dev/null >>\"$0/server.out\" 2>&1' \"" + run + "\"")
				{ WorkingDirectory = Phone.RepoRoot, UseShellExecute = false });
			string port = Path.Combine(run, "server.port"), ca = Path.Combine(run, "ca.pem");
			// Polls every 100 ms, at most 300 times (30 seconds), until both files exist; the
			// reads below need both.
			for (int i = 0; i < 300 && !(File.Exists(port) && File.Exists(ca)); i++)
				System.Threading.Thread.Sleep(100);
			// Each server certificate is accepted only if its issuer name equals this CA
			// certificate's subject.
			string issuer = new X509Certificate2(ca).Subject;
			// The port file's text is trimmed before it goes into the proxy URL.
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + File.ReadAllText(port).Trim());
			ServicePointManager.ServerCertificateValidationCallback = (s, cert, chain, errors) => cert.Issuer == issuer;
		}

		public void Dispose()
		{
			// The process-wide callback and proxy are reset before the server is killed, so later
			// code does not keep using them.
			ServicePointManager.ServerCertificateValidationCallback = null;
			WebRequest.DefaultWebProxy = proxy;
			server.Kill();
		}
	}

	/// <summary>
	/// xUnit builds one FlickrServer for all the tests in this class and disposes it after the last
	/// one.
	/// </summary>
	public class FlickrTests : IClassFixture<FlickrServer>
	{
		/// <summary>
		/// The three set ids of the server data, in the order in which the server lists them.
		/// </summary>
		const string Set1 = "72157600000000001", Set2 = "72157600000000002", Set3 = "72157600000000003";

		[Fact]
		public void SetsSetDetailPhotosLoadMorePhotoDetailAndFullScreen()
		{
			// Opens gallery entry 3, the photo sets; then the first set, a swipe to the second and
			// back, its photos, Load More at row 10, photo 9, a swipe to photo 10, and a tap for
			// full screen.
			string output = Phone.Run("page viewpager 3", "item feed_list 3", "item picturesGrid 0", "page pager 1", "page pager 0",
				"tap ShowPhotoButton", "item gridview1 10", "item gridview1 9", "page photoDetailPager 10", "tap ImageView");

			string sets = Phone.ScreenAfter(output, "item feed_list 3");
			Assert.Contains("GridView picturesGrid: 3 rows", sets);
			Assert.Contains("0: Independence Day Reception", sets);
			Assert.Contains("2: Ambassador's Visits", sets);

			string set = Phone.ScreenAfter(output, "item picturesGrid 0");
			Assert.Contains("activity: FlickrSetDetail", set);
			Assert.Contains("TextView flickrSetDetailTitle: Independence Day Reception", set);
			Assert.Contains("ImageView imageSetLargeImageView: 5000010001_jpg", set);
			Assert.Contains("TextView flickrSetDetailAltText: Photos from the embassy's Independence Day reception.", set);
			string next = Phone.ScreenAfter(output, "page pager 1");
			Assert.Contains("TextView flickrSetDetailTitle: Cultural Exchange 2024", next);
			Assert.Contains("ImageView imageSetLargeImageView: 5000020001_jpg", next);

			string photos = Phone.ScreenAfter(output, "tap ShowPhotoButton");
			Assert.Contains("activity: FlickrPhotoSetPage", photos);
			// Ten photos plus a Load More row at index 10. Loading the last two photos leaves 12
			// photos and no Load More row, since all 12 are now loaded.
			Assert.Contains("GridView gridview1: 11 rows", photos);
			Assert.Contains("0: Guests arrive", photos);
			Assert.Contains("9: Group photo", photos);
			Assert.Contains("10: Load More", photos);
			string more = Phone.ScreenAfter(output, "item gridview1 10");
			Assert.Contains("GridView gridview1: 12 rows", more);
			Assert.Contains("10: Thank you", more);
			Assert.Contains("11: Farewell", more);

			string photo = Phone.ScreenAfter(output, "item gridview1 9");
			Assert.Contains("activity: FlickrPhotoDetailInfo", photo);
			// The detail pager opens at the tapped row's index, 9, out of all 12 loaded photos.
			Assert.Contains("ViewPager photoDetailPager: page 9 of 12", photo);
			Assert.Contains("TextView -: Group photo", photo);
			Assert.Contains("TextView -: Embassy staff and guests.", photo);
			string swiped = Phone.ScreenAfter(output, "page photoDetailPager 10");
			Assert.Contains("TextView -: Thank you", swiped);
			Assert.Contains("TextView -: The deputy chief of mission thanks the volunteers.", swiped);

			string full = Phone.ScreenAfter(output, "tap ImageView");
			Assert.Contains("activity: FlickrPhotoFullTouch", full);
			// Full screen shows the photo the pager was swiped to (row 10, id 5000010011), not the
			// one first opened.
			Assert.Contains("TextView fullTouchUrl: http://farm.staticflickr.example/72157600000000001/5000010011.jpg", full);
		}

		/// <summary>A copy of the server's data without its photo sets, so every Flickr call fails.</summary>
		static string DataWithoutSets()
		{
			string data = Phone.NewRunFolder();
			foreach (string file in Directory.GetFiles(Path.Combine(Phone.RepoRoot, "stubs", "server", "data"), "*", SearchOption.AllDirectories))
			{
				// Cutting the data root off each full path keeps the file's relative path inside
				// the copy.
				string copy = data + file.Substring(Path.Combine(Phone.RepoRoot, "stubs", "server", "data").Length);
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			// Only sets.json is removed; the other services' data stays, so only the Flickr
			// screens see failures.
			File.Delete(Path.Combine(data, "flickr", "sets.json"));
			return data;
		}

		[Fact]
		public void FailedDownloadOffersRetryAndYesRetries()
		{
			string run = Phone.NewRunFolder();
			// dialog 0 presses the failure dialog's first button, which is Yes.
			string output = Phone.RunServedFrom(DataWithoutSets(), run, false, "page viewpager 3", "item feed_list 3", "dialog 0");

			string failed = Phone.ScreenAfter(output, "item feed_list 3");
			Assert.Contains("dialog: Download Failed", failed);
			Assert.Contains("message: Would you like to try again?", failed);
			Assert.Contains("button 0: Yes", failed);
			// Yes asks the server again (a second tunnel to api.flickr.com), which fails again.
			Assert.Contains("dialog: Download Failed", Phone.ScreenAfter(output, "dialog 0"));
			// Counting CONNECT lines in this run's server.log shows that the retry went back to
			// the network instead of reusing the failed result.
			Assert.Equal(2, Regex.Matches(File.ReadAllText(Path.Combine(run, "server.log")), "CONNECT api.flickr.com:443").Count);
		}

		[Fact]
		public void YesAsksAgainAfterALoadWithNoSets()
		{
			// An account with no photo sets: the first load shows none; the reload as About opens fails, seen on coming back.
			string data = DataWithoutSets(), run = Phone.NewRunFolder();
			// An empty set list is valid data, so the first load succeeds and shows no sets.
			File.WriteAllText(Path.Combine(data, "flickr", "sets.json"), "{\"sets\": []}");

			// menu 2 opens About, back returns to the sets page, and dialog 0 answers Yes to the
			// failure shown then.
			string output = Phone.RunServedFrom(data, run, false, "page viewpager 3", "item feed_list 3", "menu 2", "back", "dialog 0");

			Assert.Contains("dialog: Download Failed", Phone.ScreenAfter(output, "back"));
			Assert.Contains("dialog: Download Failed", Phone.ScreenAfter(output, "dialog 0"));
			// Three list calls: the first load, the reload that fails, and the retry.
			Assert.Equal(3, Regex.Matches(File.ReadAllText(Path.Combine(run, "server.log")), "method=flickr.photosets.getList").Count);
		}

		[Fact]
		public void CachedSetsWhileEveryFlickrCallFails()
		{
			string run = Phone.NewRunFolder();
			// RunIn uses the default data with the given folder, so the later run in the same
			// folder sees what this one cached.
			Phone.RunIn(run, "page viewpager 3", "item feed_list 3", "item picturesGrid 0", "tap ShowPhotoButton");

			// The same phone again: the sets and the first set's first page are cached, the server fails.
			string output = Phone.RunServedFrom(DataWithoutSets(), run, false, "page viewpager 3", "item feed_list 3", "item picturesGrid 0",
				"tap ShowPhotoButton", "item gridview1 10", "back", "page pager 1", "tap ShowPhotoButton");

			string more = Phone.ScreenAfter(output, "item gridview1 10");
			// With the server failing, Load More changes nothing: the cached page keeps its 11
			// rows and no failure dialog appears.
			Assert.Contains("GridView gridview1: 11 rows", more);
			Assert.Contains("10: Load More", more);
			Assert.DoesNotContain("dialog:", more);

			// The second set's photos were never cached: its page stays empty, showing nothing of the first set.
			string uncached = Phone.ScreenAfter(output, "tap ShowPhotoButton");
			Assert.Contains("TextView title: Cultural Exchange 2024", uncached);
			Assert.Contains("GridView gridview1: 0 rows", uncached);
			Assert.DoesNotContain("! crash", uncached);
		}

		[Fact]
		public void WebServiceReadsSetsPhotosAndPhotoInfo()
		{
			// The web service is called directly, and its requests go through the fixture's proxy.
			var fws = new FlickrWebService(AppConstants.FlickrAPIKey);
			// Page size 2, page 1: two sets come back, while totalPhotoSets counts all three.
			var sets = fws.getlist(AppConstants.MainesFlickrID, 2, 1);
			Assert.Equal(3, fws.totalPhotoSets);
			Assert.Equal(new[] { Set1, Set2 }, sets.Select(s => s.Id));
			Assert.Equal("Cultural Exchange 2024", sets[1].title);
			Assert.Equal("Students and artists in the cultural exchange program.", sets[1].description);
			Assert.Equal("5000020001", sets[1].primary);
			// Page 2 holds only the third set, and its description is replaced by the placeholder
			// text.
			Assert.Equal("Description unavailable", fws.getlist(AppConstants.MainesFlickrID, 2, 2).Single().description);

			// Page 2 with a page size of 10 for the first set holds photos 11 and 12 of its 12.
			var record = fws.getPhotos(new PhotoSetData { Id = Set1 }, 10, 2);
			Assert.Equal(12, record.totalNumberOfPhotos);
			Assert.Equal(new[] { "5000010011", "5000010012" }, record.photoIDs.Cast<string>());
			Assert.Equal(new[] { "Thank you", "Farewell" }, record.photoTitles.Cast<string>());
			Assert.Equal("http://farm.staticflickr.example/72157600000000001/5000010012.jpg", record.photoUrls[1]);
			Assert.Equal("Guests leave at the end of the evening.", record.photoDescriptions[1]);

			// After GetPhotoDescriptions the first photo has its description from the photo info,
			// and each photo has a share URL; the second photo's is checked.
			fws.GetPhotoDescriptions(record, 0);
			Assert.Equal("The deputy chief of mission thanks the volunteers.", record.photoDescriptions[0]);
			Assert.Equal("http://www.flickr.example/photos/12345678@N00/5000010012/", record.ShareUrl[1]);
		}

		[Fact]
		public void AccessorsAppendNextPagesToTheCachedOnes()
		{
			// An account of its own, so this test's cache entries (in the app data folder of this process) are its own.
			string user = "test" + Guid.NewGuid().ToString("N");
			// The finally block removes every cache entry this user could have written, even when
			// an assertion fails.
			try
			{
				// Sets that nothing has cached yet are downloaded from their Ids alone.
				Type type = typeof(FlickrWebService).Assembly.GetType("BelmeVo.FlickrPhotoSetDetailAccessor");
				// FlickrPhotoSetDetailAccessor is found by name and built by reflection with the
				// API key and the user id.
				object photos = Activator.CreateInstance(type, AppConstants.FlickrAPIKey, user);
				// Set2 has four photos, all within a page size of 10.
				Assert.Equal(4, ((PhotoSetData)type.GetMethod("GetPhotoSetDetails").Invoke(photos, new object[] { Set2, 10 })).photoIDs.Count);
				Type info = typeof(FlickrWebService).Assembly.GetType("BelmeVo.FlickrPhotoDetailInfoAccessor");
				object details = Activator.CreateInstance(info, AppConstants.FlickrAPIKey, user);
				// Set3's detail info gives three share URLs.
				Assert.Equal(3, ((PhotoSetData)info.GetMethod("GetPhotoDetailInfo").Invoke(details, new object[] { Set3, 10 })).ShareUrl.Count);

				var sets = new FlickrPhotoSetAccessor(AppConstants.FlickrAPIKey, user);
				// The first call downloads page 1 with two sets. GetNextPage(2, 2) fetches page 2,
				// which holds Set3. A later GetPhotoSets(2) returns all the cached pages joined
				// together.
				Assert.Equal(new[] { Set1, Set2 }, sets.GetPhotoSets(2).Select(s => s.Id));
				Assert.Equal(new[] { Set3 }, sets.GetNextPage(2, 2).Select(s => s.Id));
				Assert.Equal(new[] { Set1, Set2, Set3 }, sets.GetPhotoSets(2).Select(s => s.Id));
				Assert.Equal(3, sets.TotalNumberOfPhotoSets());

				var record = (PhotoSetData)type.GetMethod("GetPhotoSetDetails").Invoke(photos, new object[] { Set1, 10 });
				Assert.Equal(10, record.photoIDs.Count);
				// DownloadNextPage appends page 2 to the same record. Range 1 to 12 formatted as
				// two digits gives ids 5000010001 through 5000010012.
				type.GetMethod("DownloadNextPage").Invoke(photos, new object[] { record, 10, 2 });
				Assert.Equal(Enumerable.Range(1, 12).Select(i => "50000100" + i.ToString("00")), record.photoIDs.Cast<string>());
				Assert.Equal("Farewell", record.photoTitles[11]);
				Assert.Equal("Guests leave at the end of the evening.", record.photoDescriptions[11]);
				// The cached count follows the appended page and is now 12.
				Assert.Equal(12, type.GetMethod("NumberOfPhotosInCache").Invoke(photos, new object[] { Set1 }));
			}
			finally
			{
				var cache = new PersistentCache2();
				// Each removed key is built from the user id, alone or followed by one of the set
				// ids.
				foreach (string key in new[] { "", Set1, Set2, Set3 })
					cache.Remove(user + key);
			}
		}
	}
}
