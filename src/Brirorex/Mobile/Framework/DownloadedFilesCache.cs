using System;
using System.IO;

namespace Brirorex.Mobile.Framework
{
	/// <summary>
	/// Data cache to service the Offline Data collection.
	/// </summary>
	public static class DownloadedFilesCache
	{
		/// <summary>
		/// The Cache Folder for the downloaded files.
		/// </summary>
		public static string CacheFolderPath
		{
			get
			{
				return Path.Combine(Utilities.GetProgramAppDataFolder(), DownloadsCacheFolderName);
			}
		}

		private static string DownloadsCacheFolderName = "DownloadsCache";


		/// <summary>
		/// Clears the entire cache.
		/// </summary>
		public static void ClearCache()
		{
			try
			{
				string folderPath = CacheFolderPath;
				if (Directory.Exists(folderPath))
				{
					// The delete is recursive and removes every cached page and image. A failure
					// is only logged, which can leave the cache partly deleted.
					Directory.Delete(folderPath, true);
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}


		/// <param name="sourceFileUrl">The remote URL of the downloaded file.</param>
		/// <returns>The absolute file system path in the local file cache.</returns>
		public static string BuildCachedFilePath(string sourceFileUrl)
		{
			return BuildCachedFilePath2(sourceFileUrl);
		}

		/// <summary>
		/// Ensures that the directory which is to contain the given file is created.
		/// </summary>
		public static void CreateDirectoryForFile(string fullFileUrlIn)
		{
			try
			{
				string folderPath = "";
				// Backslashes become '/' first so the split below works for paths built with
				// either separator.
				string fullFileUrl = fullFileUrlIn.Replace('\\', '/');
				int i = fullFileUrl.LastIndexOf('/');
				// With no '/', or only a leading one, the whole string is treated as the folder to
				// create.
				if (i > 0)
				{
					folderPath = fullFileUrl.Substring(0, i);
				}
				else
				{
					folderPath = fullFileUrl;
				}

				if (!Directory.Exists(folderPath))
				{
					Directory.CreateDirectory(folderPath);
				}
			}
			catch (Exception ex)
			{
				// Errors are only logged, so the caller still goes on to write the file.
				Logger.LogException(ex);
			}
		}

		/// <param name="sourceFileUrl">The remote URL of the downloaded file.</param>
		/// <returns>The local URL of the local cached file - NOT prefixed with 'file:///' so you can use this to check if a file exists.</returns>
		public static string BuildCachedFilePathLocalUrl(string sourceFileUrl)
		{
			return BuildCachedFilePathLocalUrl2(sourceFileUrl);
		}

		/// <param name="sourceFileUrl">The remote URL of the downloaded file.</param>
		/// <returns>The URL without its protocol, with query separators turned into backslashes.</returns>
		public static string GetCleanUrl(string sourceFileUrl)
		{
			string url = "";

			// Remove the protocol 
			string proto = "://";
			int i = sourceFileUrl.IndexOf(proto);
			if (i >= 0)
			{
				url = sourceFileUrl.Substring(i + proto.Length);
			}
			else
			{
				url = sourceFileUrl;
			}

			string cleanUrl = url;
			cleanUrl = cleanUrl.Replace('&', '/');
			cleanUrl = cleanUrl.Replace('%', '/');
			cleanUrl = cleanUrl.Replace('?', '/');
			cleanUrl = cleanUrl.Replace(':', '/');
			cleanUrl = cleanUrl.Replace('=', '/');
			cleanUrl = cleanUrl.Replace('/', '\\');

			return cleanUrl;
		}



		/// <param name="sourceFileUrl">The remote URL of the downloaded file.</param>
		/// <returns>The file path of the local cached file.</returns>
		public static string GetOrDownloadFile(string sourceFileUrl)
		{
			return GetOrDownloadFile2(sourceFileUrl);
		}

		/// <param name="sourceFileUrl">The remote URL of the downloaded file.</param>
		/// <returns>The file path of the local cached file.</returns>
		public static string GetOrDownloadTextFile(string sourceFileUrl)
		{
			string localFilePath = BuildCachedFilePath2(sourceFileUrl);
			// Only existence is checked. A cached file is returned even when offline, and it is
			// never refreshed.
			if (File.Exists(localFilePath))
			{
				return localFilePath;
			}

			// We only get to this step if the file is not cached.
			if (!ZenleRen.Reachability.IsDefaultNetworkAvailable())
			{
				// An empty string means no file, both here when offline and after a failed
				// download.
				return string.Empty;
			}

			// Need to download the file.
			CreateDirectoryForFile(localFilePath);

			bool isDownloaded = HttpDownloader.DownloadTextFileToLocalFile(sourceFileUrl, localFilePath);
			if (isDownloaded)
			{
				return localFilePath;
			}

			Logger.WriteLine("ERROR in DownloadedFilesCache.GetOrDownloadFile2(). The download failed. URL = '" + sourceFileUrl + "'");
			return "";
		}

		/// <param name="sourceFileUrl">The remote URL of the downloaded file.</param>
		/// <returns>The file path of the local cached file.</returns>
		public static string GetOrDownloadFile2(string sourceFileUrl)
		{
			// Any exception ends as an empty string, the same result as a failed download.
			try
			{
				string localFilePath = BuildCachedFilePath2(sourceFileUrl);
				// Any existing file counts as cached, whatever its size.
				if (File.Exists(localFilePath))
				{
					return localFilePath;
				}

				// Need to download the file.
				CreateDirectoryForFile(localFilePath);

				bool isDownloaded = HttpDownloader.DownloadFileToLocalFile(sourceFileUrl, localFilePath);
				if (isDownloaded)
				{
					return localFilePath;
				}
				return "";
			}
			catch (Exception ex)
			{
				Logger.WriteLine("DownloadedFilesCache.GetOrDownloadFile2(). EXCEPTION - The download failed. URL = '" + sourceFileUrl + "'");
				Logger.LogException(ex);
				return "";
			}
		}


		public static string BuildCachedFilePath2(string sourceFileUrl)
		{
			// The leading '/' is trimmed because Path.Combine returns the second path alone when
			// it is rooted, which would drop the cache folder.
			string cleanUrl = BuildCachedFilePathLocalUrl2(sourceFileUrl).TrimStart('/');
			return Path.Combine(CacheFolderPath, cleanUrl);
		}

		public static string BuildCachedFilePathLocalUrl2(string sourceFileUrl)
		{
			string cleanUrl = GetCleanUrl(sourceFileUrl);

			// Image URLs keep their real file name at the end of the path. Example:
			// 'host\getImage.ashx\fName\a.jpg\w\10' becomes
			// 'host/getImage_ashx/fName/a_jpg/w/10/a.jpg'.
			string imagePrefix = "getImage.ashx\\fName\\";
			int imagePrefixIndex = cleanUrl.IndexOf(imagePrefix);
			if (imagePrefixIndex >= 0)
			{
				int i = imagePrefixIndex + imagePrefix.Length;
				int endIndex = cleanUrl.IndexOf("\\", i);
				// When fName is the last parameter, no backslash follows it, so the general branch
				// below is used and the name keeps no dot.
				if (endIndex >= 0)
				{
					int length = endIndex - i;
					string sanitizedFileName = cleanUrl.Substring(i, length);
					// '.' and '..' become '_' and '__', so the appended name never refers to the
					// current or parent folder.
					if (sanitizedFileName == "." || sanitizedFileName == "..")
					{
						sanitizedFileName = sanitizedFileName.Replace('.', '_');
					}

					string sanitizedUrl = cleanUrl.Replace('.', '_');
					sanitizedUrl = sanitizedUrl.Replace('\\', '/');

					return sanitizedUrl + "/" + sanitizedFileName;
				}
			}

			// Every dot becomes '_', so no segment is '.' or '..', and '\' becomes '/' for the
			// file system.
			string sanitizedUrl2 = cleanUrl.Replace('.', '_');
			return sanitizedUrl2.Replace('\\', '/');
		}

		/// <param name="sourceFileUrl">The remote URL of the downloaded file.</param>
		/// <returns>The file path of the local cached file.</returns>
		public static string GetLocalCachedFile(string sourceFileUrl)
		{
			string localFilePath = BuildCachedFilePath(sourceFileUrl);
			// This never downloads; it only looks in the cache.
			if (File.Exists(localFilePath))
			{
				return localFilePath;
			}
			return "";
		}


		

		public static bool IsFileDownloaded(string sourceFileUrl)
		{
			string localFilePath = BuildCachedFilePath(sourceFileUrl);
			return File.Exists(localFilePath);
		}




		// -------------------- TEXT Content ------------------------

		/// <param name="sourceFileUrl">The remote URL of the downloaded file.</param>
		/// <param name="htmlContents"></param>
		public static void StoreDownloadedFile(string sourceFileUrl, string htmlContents)
		{
			// Null or empty content writes nothing, so any earlier cached copy stays.
			if (string.IsNullOrEmpty(htmlContents))
			{
				Logger.WriteLine("ERROR: DownloadedFilesCache.StoreDownloadedFile() had emtpy HTML contents string for URL = '" + sourceFileUrl + "'");
				return;
			}

			try
			{
				string localFilePath = BuildCachedFilePath(sourceFileUrl);
				CreateDirectoryForFile(localFilePath);

				// StreamWriter replaces an existing file with the new contents; using closes it even
				// when the write throws.
				using (TextWriter tw = new StreamWriter(localFilePath))
				{
					tw.Write(htmlContents);
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}
	}
}
