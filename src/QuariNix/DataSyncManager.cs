/*
 * Prepares embassy content for offline use. For each selected embassy page it downloads the RSS
 * feed or web page, rewrites image sources in the HTML to local cached paths, and collects the
 * original image urls. These urls go into the shared static ImagesToDownload list, which
 * BeforeDownloadEmbassyContent and AfterDownloadComplete clear. The feed path only queues urls,
 * while ProcessWebPageForImagesExternal downloads its own right away. The HTML rewrite wraps a
 * fragment in html and body tags, parses it with HtmlAgilityPack, rewrites img elements throughout
 * the tree, and returns the body's inner HTML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brirorex.Mobile.Framework;

namespace QuariNix
{
    public static class DataSyncManager
    {
        public static void DownloadEmbassyContent()
        {
            foreach (var embassyPage in QuavoDex.SelectedEmbassyPages.Pages)
            {
                // CancelDownload is checked only before each page, so a page already under way
                // finishes. The flag is not reset here.
                if (CancelDownload) { return; }
                DownloadPageContent(embassyPage);
            }
        }

        public static void DownloadPageContent(QuavoDex.EmbassyPageRecord page)
        {
            try
            {
                // Errors are logged per page by the catch below, so one failing page does not stop
                // the loop in DownloadEmbassyContent.
                if (page.PageType == QuavoDex.EmbassyPageRecord.ePageType.FeedPage)
                {
                    RssFeedDefinition rssFeedDef = new RssFeedDefinition(page.Title, page.FeedUrl);

                    List<RssItemRecord> itemList = DataAccessor2.DownloadRssFeedGeneric(rssFeedDef);
                    // A null list skips this page entirely: nothing is queued or stored.
                    if (itemList != null)
                    {
                        foreach (RssItemRecord item in itemList)
                        {
                            if (item.MediaRecord != null)
                            {
                                MediaGroupThumbnail thumbnail = item.MediaRecord.GetDefaultThumbnail();
                                if (thumbnail != null)
                                {
                                    // There is no duplicate check, so a thumbnail url that appears
                                    // in several items is queued once per item.
                                    DataSyncManager.ImagesToDownload.Add(
                                        new ImageToDownloadRec() { SourceUrl = thumbnail.Url });
                                }
                            }
                            // A feed cached by an earlier download holds its local copy: rewrite
                            // from the feed's own HTML, so that its images are queued again.
                            item.RichDescriptionLocal = null;
                            if (!string.IsNullOrEmpty(item.RichDescription))
                            {
                                String newDesc = DataSyncManager.ProcessImagesForRssItemDescriptionHtml(item.RichDescription);

                                // RichDescriptionLocal is set only when a rewrite actually changed
                                // the HTML.
                                if (newDesc != item.RichDescription)
                                {
                                    item.RichDescriptionLocal = newDesc;
                                }
                            }
                        }
                        // The whole list, including any rewritten descriptions, is stored only
                        // after every item has been processed.
                        DataAccessor2.StoreRssFeedExternal(rssFeedDef, itemList);
                    }
                }
                else if (page.PageType == QuavoDex.EmbassyPageRecord.ePageType.WebPage)
                {
                    // Web pages are passed to ProcessWebPageForImage using the page's PageHtml
                    // value as the url to download.
                    ProcessWebPageForImage(page.PageHtml);
                }
                else
                {
                    System.Console.WriteLine("ERROR: In DataSyncManager.SechronizePage(): The page type is not known.");
                }
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
            }
        }
        #region Web Page External screen scraper

        /// <summary>
        /// The "&lt;img " test ignores case through ToLower but needs a space after img. Matching
        /// pages are rewritten and their image urls queued but not downloaded. Either way, the text
        /// is cached under the url.
        /// </summary>
        public static void ProcessWebPageForImage(string url)
        {
            string docText = HttpDownloader.DownloadWebTextFile(url);
            if( docText.ToLower().Contains("<img ") )
            {
                string newHtml = ProcessImagesForRssItemDescriptionHtml(docText);
                DownloadedFilesCache.StoreDownloadedFile(url, newHtml);
            }
            else
            {
                // just download the text to the cache.
                DownloadedFilesCache.StoreDownloadedFile(url, docText);
            }
        }
        /// <summary>
        /// Unlike ProcessWebPageForImage, this empties ImagesToDownload first, dropping urls queued
        /// earlier. It then downloads each image found on this page in turn on the calling thread.
        /// </summary>
        public static void ProcessWebPageForImagesExternal(string url)
        {
            string docText = HttpDownloader.DownloadWebTextFile(url);
            if (docText.ToLower().Contains("<img "))
            {
                ImagesToDownload.Clear();
                string newHtml = ProcessImagesForRssItemDescriptionHtml(docText);
                DownloadedFilesCache.StoreDownloadedFile(url, newHtml);
                foreach (var item in ImagesToDownload)
                {
                    item.DownloadIt();
                }
            }
            else
            {
                // just download the text to the cache.
                DownloadedFilesCache.StoreDownloadedFile(url, docText);
            }

        }
        #endregion

        #region RSS Embassy External screen scraper

        /// <summary>
        /// This test has no trailing space, so "&lt;img" followed by any character counts. If no
        /// body element is found after parsing, the input is logged and returned unchanged.
        /// </summary>
        private static string ProcessImagesForRssItemDescriptionHtml(string htmlSnippetIn)
        {
            if (htmlSnippetIn.ToLower().Contains("<img"))
            {
                string docText = GetHtmlDocFromSnippet(htmlSnippetIn);

                // This is not a full HTML page.
                // It is a tiny piece of HTML with a root element of the body element.
                // so we are wrapping it all in an html element and a body element.
                HtmlAgilityPack.HtmlDocument htmlDoc = new HtmlAgilityPack.HtmlDocument();
                htmlDoc.LoadHtml(docText);

                // Images are rewritten across the whole document before the body is located, so
                // the returned body HTML already carries the local paths.
                ProcessHtmlImageElements(htmlDoc.DocumentNode);
                HtmlAgilityPack.HtmlNode foundBodyNode = FindBodyNode(htmlDoc.DocumentNode);
                if (foundBodyNode != null)
                {
                    return foundBodyNode.InnerHtml;
                }
                else
                {
                    Brirorex.Mobile.Framework.Logger.WriteLine("Error in DataSyncManager.ProcessImagesForRssItemDescriptionHtml(); The Body element did not exist.");
                    return htmlSnippetIn;
                }
            }
            else
            {
                return htmlSnippetIn;
            }
        }

        /// <summary>
        /// Depth-first search that returns the first element named body at any depth, ignoring
        /// case, or null if there is none.
        /// </summary>
        private static HtmlAgilityPack.HtmlNode FindBodyNode(HtmlAgilityPack.HtmlNode parentNode)
        {
            foreach (var item in parentNode.ChildNodes)
            {
                if (item.Name.ToLower() == "body")
                {
                    return item;
                }
                else
                {
                    HtmlAgilityPack.HtmlNode foundBodyNode = FindBodyNode(item);
                    if (foundBodyNode != null)
                    {
                        return foundBodyNode;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Recurses into every child except img elements, whose own children are skipped by the
        /// continue.
        /// </summary>
        private static void ProcessHtmlImageElements(HtmlAgilityPack.HtmlNode nodeIn)
        {

            foreach (var item in nodeIn.ChildNodes)
            {
                if (item.Name.ToLower() == "img")
                {
                    HtmlAgilityPack.HtmlNode imgNode = item as HtmlAgilityPack.HtmlNode;

                    if (imgNode != null)
                    {
                        try
                        {
                            // Found an image

                            // save the image source path
                            string tmpImgSrc = item.Attributes["src"].Value;

                            // add to the list of images to download
                            DataSyncManager.ImagesToDownload.Add(new ImageToDownloadRec() { SourceUrl = tmpImgSrc });

                            // create the local path
                            string newImagSrc = DownloadedFilesCache.BuildCachedFilePathLocalUrl2(tmpImgSrc);
                            // Backslashes in the cached path become forward slashes before the
                            // path is written into the src attribute.
                            newImagSrc = newImagSrc.Replace('\\', '/');

                            // replace the path with the local path
                            imgNode.SetAttributeValue("src", newImagSrc);

                        }
                        catch (Exception exc)
                        {
                            // An img without src makes the lookup throw, so the element is logged
                            // and left unchanged. If building the local path throws instead, the
                            // url is already queued but src is not rewritten.
                            Logger.LogException(exc);
                        }
                        continue;
                    }
                }


                ProcessHtmlImageElements(item);
            }
        }

        private static string GetHtmlDocFromSnippet(string htmlSnippet)
        {
            try
            {

                StringBuilder tmpBuilder = new StringBuilder();
                // Wraps the snippet in html and body tags, one tag per line, so the parser yields
                // a body element whose inner HTML is the snippet.
                tmpBuilder.AppendLine("<html>");
                tmpBuilder.AppendLine("<body>");
                tmpBuilder.AppendLine(htmlSnippet);
                tmpBuilder.AppendLine("</body>");
                tmpBuilder.AppendLine("</html>");
                return tmpBuilder.ToString();

            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
                return htmlSnippet;
            }
        }

        #endregion

        /// <summary>
        /// Both this and AfterDownloadComplete empty the shared list, so a download run starts and
        /// ends with no queued urls.
        /// </summary>
        public static void BeforeDownloadEmbassyContent()
        {
            ImagesToDownload.Clear();
        }

        public static void AfterDownloadComplete()
        {
            ImagesToDownload.Clear();
        }

        /// <summary>
        /// Appended to by DownloadPageContent and ProcessHtmlImageElements. Emptied by
        /// BeforeDownloadEmbassyContent, AfterDownloadComplete and ProcessWebPageForImagesExternal.
        /// </summary>
        public static List<ImageToDownloadRec> ImagesToDownload = new List<ImageToDownloadRec>();
        /// <summary>
        /// Set by callers to stop DownloadEmbassyContent before its next page.
        /// </summary>
        public static bool CancelDownload = false;
    }


    /// <summary>
    /// One image url to fetch into DownloadedFilesCache, either on the calling thread or queued to
    /// the thread pool.
    /// </summary>
    public class ImageToDownloadRec
    {
        public String SourceUrl { get; set; }

        public void DownloadItAsync()
        {
            // Queues the overload that takes an object state, which matches the thread pool's
            // callback shape, and returns at once.
            System.Threading.ThreadPool.QueueUserWorkItem(DownloadIt);
        }

        public void DownloadIt(Object state)
        {
            DownloadIt();
        }

        public void DownloadIt()
        {
            DownloadedFilesCache.GetOrDownloadFile(SourceUrl);
        }


    }
}
