/*
 * Builds one page of a feed article as a view. The constructor inflates the page layout into this
 * RelativeLayout, shows the page's position in the feed, and loads an HTML document made from the
 * RSS item into a WebView. GetHtml picks that document and can be overridden; by default it calls
 * the static GetArticleBodyHtml, which wraps the item's title, date, author and rich description
 * in fixed styling. Every step logs and swallows its exceptions, so a bad item yields a blank or
 * partial page instead of an exception.
 */
using System;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using QuavoDex;
using Brirorex.Mobile.Framework;
using HtmlAgilityPack;

using MediaKit;

namespace BelmeVo
{
    /**********************************************************/
    public class GenFeedArticleDetailsPage : RelativeLayout
    {
        /// <summary>
        /// Set once in Initialize and read by GetHtml when the WebView is filled.
        /// </summary>
        private RssItemRecord _rssItem;
        private FeedDefinition _feedDef;

        /*******************************************/
        public GenFeedArticleDetailsPage(Context context, RssItemRecord pageDef, FeedDefinition feedDef, int pageIndexInFeed, int numberOfPagesInFeed) : base(context)
        {
            // All setup happens here, so the page is already loaded by the time the constructor
            // returns.
            this.Initialize(pageDef, feedDef, pageIndexInFeed, numberOfPagesInFeed);
        }

        /************************************************/
        private void Initialize(RssItemRecord rssItemIn, FeedDefinition feedDefIn, int pageIndexInFeed, int numberOfPagesInFeed)
        {
            _rssItem = rssItemIn;
            _feedDef = feedDefIn;

            LayoutInflater vi = (LayoutInflater)base.Context.GetSystemService(Context.LayoutInflaterService);
            // Inflating with this page as root attaches the layout's views to it, which is why
            // FindViewById on this works below.
            vi.Inflate(Resource.Layout.GenFeedArticlePage, this);

            try
            {
                if (_rssItem != null)
                {
                    TextView pageNumberLabel = this.FindViewById<TextView>(Resource.Id.pageNumberLabel);
                    if (pageNumberLabel != null)
                    {
                        // The index is zero-based and shown one-based, so index 0 of 5 reads "1 /
                        // 5".
                        pageNumberLabel.Text = string.Format("{0} / {1}", pageIndexInFeed + 1, numberOfPagesInFeed);
                    }

                    Android.Webkit.WebView webView = this.FindViewById<Android.Webkit.WebView>(Resource.Id.pageContentWebView);
                    if (webView != null)
                    {
                        // With a null base URL, relative links and image paths in the HTML have no
                        // site or asset folder to resolve against.
                        webView.LoadDataWithBaseURL(null, GetHtml(), "text/html", "utf-8", null );
                    }

                    // Recorded for every non-null item, whether or not the layout had a WebView.
                    UsageTracking.AddUsage("ViewedArticlePage", new string[] { _rssItem.Id, _rssItem.Url });
                }
                else
                {
                    Logger.WriteLine("ERROR: The pageDef was Null in the TopWebPageContentPage::Initiliaze() method.");
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /************************************/
        protected virtual string GetHtml()
        {
            // This virtual call runs from Initialize during base construction, before any subclass
            // constructor body, so an override must not rely on fields that body sets.
            return GetArticleBodyHtml(_rssItem, _feedDef);
        }

        /************************************/
        public static string GetArticleBodyHtml(RssItemRecord rssItem, FeedDefinition feedDef)
        {
            // Any exception, for example from a null feedDef or a null RichDescription, is logged
            // and an empty string is returned, which leaves the WebView blank.
            try
            {
                StringBuilder html = new StringBuilder();
                html.AppendLine("<html>");
                html.AppendLine("<head>");
                html.AppendLine("<style type='text/css' >");
                html.AppendLine("* { font-family: 'Arial'; }");
                html.AppendLine("h1 { font-size: 125%; font-weight: bold; text-align: center; }");
                // user-select none stops text in the WebView from being selected.
                html.AppendLine("* {   -webkit-user-select: none;}");
                // On screens up to 480px wide, the wrapper and images are capped to the page width
                // so content does not spread past the screen.
                html.AppendLine("@media screen and (max-width: 480px) { ");
                html.AppendLine("  div#wrapper { ");
                html.AppendLine("  max-width: 100%; ");
                html.AppendLine("  overflow:hidden; } ");
                html.AppendLine("  img { max-width: 100%; height:auto } };");
                html.AppendLine("</style>");

                html.AppendLine("<meta name='viewport' content='width=device-width; initial-scale=1.0; maximum-scale=1.0; user-scalable=0;'>");
                html.AppendLine("</head>");
                html.AppendLine("<body>");
                html.AppendLine("<div id='wrapper' >");

                // HideTitle drops the whole header block, including the date and author, not just
                // the title.
                if (!feedDef.HideTitle)
                { 
                    // Title
                    if (!String.IsNullOrEmpty(rssItem.TitleFiltered))
                    {
                        // The title and author are HTML-encoded before insertion.
                        string htmlTitle = HtmlTagsRemover.HtmlEncode(rssItem.TitleFiltered);
                        html.AppendFormat("<h1>{0}</h1>", htmlTitle);
                    }

                    // Date
                    if (!String.IsNullOrEmpty(rssItem.PubDate))
                    {
                        html.Append("<br>");
                        html.AppendFormat("<span style='font-size:small;'>{0}</span>", rssItem.PubDateTimeFormatted);
                    }

                    // Author
                    if (!String.IsNullOrEmpty(rssItem.Author))
                    {
                        // The comma is written only when a date was shown, giving "date, by name"
                        // or just " by name".
                        if (!String.IsNullOrEmpty(rssItem.PubDate))
                        {
                            html.AppendFormat(",");
                        }

                        html.AppendFormat(" by <span>{0}</span>", HtmlTagsRemover.HtmlEncode(rssItem.Author));
                    }

                    html.Append("<br>");
                }

                string description = rssItem.RichDescription.Replace("??", " ");
                // Appended without encoding, so the feed's own markup renders as HTML.
                html.Append(description);

                html.AppendLine("</div>");
                html.AppendLine("</body>");

                return html.ToString();
            }
            catch (System.Exception ex)
            {
                Logger.LogException(ex);
                return "";
            }
        }

        /*******************************************/
        private string GetActivityMonitorHtml()
        {
            // Builds a waiting page with white text, light blue links, a localized please-wait
            // message and a spinner image.
            try
            {
                StringBuilder html = new StringBuilder();
                html.AppendLine("<html>");
                html.AppendLine("<head>");
                html.AppendLine("<style type='text/css' >");
                html.AppendLine("* { font-family: 'Arial'; }");
                html.AppendLine("h1 { color:white; }");
                html.AppendLine("h2 { color:white; }");
                html.AppendLine("body { color:white; }");
                html.AppendLine("a { color:lightblue; }");
                html.AppendLine("</style>");
                html.AppendLine("<meta name='viewport' content='width=device-width; initial-scale=1.0; maximum-scale=1.0; user-scalable=0;'>");
                html.AppendLine("</head>");
                html.AppendLine("<body>");

                html.AppendLine("<br/>");
                html.AppendLine("<br/>");

                // The same message is also used as the spinner's alt text below.
                string waitMessage = this.Context.GetString(Resource.String.PleaseWaitWhileWeDownloadTheData) + "...";

                html.AppendLine(string.Format("<span style='font-weight:bold; font-size:x-large;'>{0}</span>", waitMessage));
                html.AppendLine("<br/>");

                // The spinner is referenced by a relative path, so it only loads under a base URL
                // where that path exists.
                html.AppendLine(string.Format("<img src='Assets/www/Images/progressSpinner.gif' alt='{0}' style='margin-left:auto; margin-right:auto;'  />", waitMessage));
                html.AppendLine("<br/>");
                html.AppendLine("</body>");

                return html.ToString();
            }
            catch (System.Exception ex)
            {
                // Errors, such as a missing string resource, are logged and produce an empty
                // string.
                Logger.LogException(ex);
                return "";
            }
        }
    }
}
