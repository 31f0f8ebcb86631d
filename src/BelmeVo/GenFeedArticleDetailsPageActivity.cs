/*
 * Shows one cached RSS article in a WebView and supplies its text for sharing. OnCreate reads a
 * page id and an article index from the intent extras and looks up the page record. It builds both
 * feed definitions from that record and picks the article from the cached list for that feed.
 * GetHtml turns the article into an HTML page unless GetHtmlOverride is set, and
 * GetArticleDataForSharing builds a plain-text version with the same title, date and author rules.
 * Both read the fields that OnCreate sets.
 */
using System.Collections.Generic;
using System.Text;
using System.Web;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Webkit;
using Android.Widget;

using Brirorex.Mobile.Framework;

using QuavoDex;
using HtmlAgilityPack;

namespace BelmeVo
{
    [Activity(LaunchMode = Android.Content.PM.LaunchMode.SingleTask, Label = "@string/USEmbassyMediaKit")]
    public class GenFeedArticleDetailsPageActivity : ArticlePageMenuActivity
    {
        /// <summary>
        /// When set, GetHtml returns whatever this delegate builds from the current article instead
        /// of its own markup.
        /// </summary>
        public delegate string GetHtmlOverrideDelegate (RssItemRecord rssItem);
        public GetHtmlOverrideDelegate GetHtmlOverride;

        EmbassyPageRecord           _pageDef;
        RssItemRecord               _rssItem;
        RssFeedDefinition           _rssFeedDef;
        /// <summary>
        /// Carries the HideTitle flag that both GetHtml and the sharing text check before writing
        /// the title, date and author.
        /// </summary>
        MediaKit.FeedDefinition     _feedDef;

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);

            SetContentView(Resource.Layout.GenFeedArticleDetailsPageView);
            // Registers this activity as the current one; the Settings.AppVersion getter reads the
            // package manager through SettingsAccessor.CurrentActivity.
            SettingsAccessor.CurrentActivity = this;


            // Any exception from reading the extras, looking up the cache or building the page is
            // logged instead of ending the activity.
            try 
            {
                string pageId   = Intent.Extras.GetString("Page_Id");
                int articleIndex = Intent.Extras.GetInt("Article_Index");
                
                _pageDef = SelectedEmbassyPages.GetPageWithId(pageId);

                // Runs before the null check, so it is called even when no page matched the id.
                SetupHeaderFields();

                if (_pageDef != null)
                {
                    _rssFeedDef = new RssFeedDefinition(_pageDef.Title, _pageDef.FeedUrl);

                    // HideTitle is the inverse of the page's ShowArticleTitle flag, and the feed
                    // type is converted from the page's own FeedType value.
                    _feedDef = new MediaKit.FeedDefinition
                                    { 
                                        Title = _pageDef.Title, 
                                        Url = _pageDef.FeedUrl, 
                                        Group = _pageDef.Category,
                                        HideTitle = ! _pageDef.ShowArticleTitle,
                                        Type = EmbassyPageToFeedPageConversion.GetFeedType(_pageDef.FeedType)
                                    };

                    List<RssItemRecord> items = DataAccessor2.GetCachedRssFeedArticles(_rssFeedDef);


                    // The index must fall inside the cached list: with 5 cached items, index 4 is
                    // shown, while index 5 leaves _rssItem null and the WebView untouched.
                    if (items != null && items.Count > articleIndex) 
                    {
                        _rssItem = items[articleIndex];

                        var webView = FindViewById<WebView>(Resource.Id.dvWebView1);
                        
                        if (webView != null)
                        {
                            webView.LoadDataWithBaseURL(null, GetHtml(), "text/html", "utf-8", null);
                        }
                    }
                } 
            }
            catch (System.Exception ex)
            {
                Logger.LogException(ex);
            }

        }


        protected override string GetPageSubtitle()
        {
            if (_pageDef != null)
            {
                return _pageDef.Title;
            }
            // A single space rather than an empty string is returned when no page definition was
            // found.
            return " ";
        }


        /// <summary>
        /// Builds a full HTML document. The style block sets Arial, centres the h1 and blocks text
        /// selection, and below 480 px it limits the wrapper and images to the screen width. The
        /// body is a wrapper div holding the optional title block and then the rich description.
        /// Errors are logged and give an empty string.
        /// </summary>
        protected virtual string GetHtml()
        {
            if (GetHtmlOverride != null)
            {
                return GetHtmlOverride(_rssItem);
            }

            try
            {
                StringBuilder sb = new StringBuilder();

                sb.AppendLine("<html>");
                sb.AppendLine("<head>");
                sb.AppendLine("<style type='text/css' >");
                sb.AppendLine("* { font-family: 'Arial'; }");
                sb.AppendLine("h1 { font-size: 125%; font-weight: bold; text-align: center; }");
                sb.AppendLine("* {   -webkit-user-select: none;}");
                /*
                 * Responsive Design for Screens Viewed on Small Devices 
                    http://www.w3schools.com/html/tryit.asp?filename=tryhtml_responsive_example_text
                */
                sb.AppendLine("@media screen and (max-width: 480px) { ");
                sb.AppendLine("  div#wrapper { ");
                sb.AppendLine("  max-width: 100%; ");
                sb.AppendLine("  overflow:hidden; } ");
                sb.AppendLine("  img { max-width: 100%; height:auto } };");
                sb.AppendLine("</style>");
                sb.AppendLine("<meta name='viewport' content='width=device-width; initial-scale=1.0; maximum-scale=1.0; user-scalable=0;'>");
                sb.AppendLine("</head>");
                
                sb.AppendLine("<body>");

                sb.AppendLine("<div id='wrapper' >");
                
                // When the feed hides titles, the title, date and author are all skipped and the
                // body starts with the description.
                if ( ! _feedDef.HideTitle)
                {
                    // Title
                    if ( ! string.IsNullOrEmpty(_rssItem.TitleFiltered)) 
                    {
                        // The title is HTML-encoded before it goes into the h1, while the
                        // description below is inserted as markup.
                        string titleFiltered = Brirorex.Mobile.Framework.HtmlTagsRemover.HtmlEncode(_rssItem.TitleFiltered);
                        
                        sb.AppendFormat("<h1>{0}</h1>", titleFiltered);
                    }

                    // Published Date and Author
                    if ( ! string.IsNullOrEmpty(_rssItem.PubDate)) 
                    {
                        sb.Append("<br>");
                        
                        sb.AppendFormat("<span style='font-size:small;'>{0}</span>", _rssItem.PubDateTimeFormatted);
                    }
                        
                    // The comma goes in only when a date was written: date and author give "date,
                    // by Name", and an author alone gives " by Name".
                    if ( ! string.IsNullOrEmpty(_rssItem.Author)) 
                    { 
                        if ( ! string.IsNullOrEmpty(_rssItem.PubDate) )
                        {
                            sb.AppendFormat(",");
                        }
                        
                        sb.AppendFormat(" by <span>{0}</span>", Brirorex.Mobile.Framework.HtmlTagsRemover.HtmlEncode(_rssItem.Author));
                    }
                    sb.Append("<br>");
                }
                    
                // Every "??" in the rich description becomes a single space, and the result is
                // appended as raw HTML.
                string description = _rssItem.RichDescription.Replace("??", " ");

                sb.Append(description);

                sb.AppendLine("</div>");
                sb.AppendLine("</body>");

                return sb.ToString();
            }
            catch (System.Exception ex)
            {
                Logger.LogException(ex);
                return "";
            }
        }
        

        /// <summary>
        /// Builds a loading page with white text, a bold "Loading..." line and a spinner image. The
        /// image's alt text is the localized Please_Wait string followed by three dots. Errors are
        /// logged and give an empty string.
        /// </summary>
        string GetActivityMonitorHtml ()
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                
                sb.AppendLine("<html>");
                sb.AppendLine("<head>");
                sb.AppendLine("<style type='text/css' >");
                sb.AppendLine("* { font-family: 'Arial'; }");
                sb.AppendLine("h1 { color:white; }");
                sb.AppendLine("h2 { color:white; }");
                sb.AppendLine("body { color:white; }");
                sb.AppendLine("a { color:lightblue; }");
                sb.AppendLine("</style>");
                sb.AppendLine("<meta name='viewport' content='width=device-width; initial-scale=1.0; maximum-scale=1.0; user-scalable=0;'>");
                sb.AppendLine("</head>");
                
                sb.AppendLine("<body>");
                
                sb.AppendLine("<br/>");
                sb.AppendLine("<br/>");
                sb.AppendLine("<span style='font-weight:bold; font-size:x-large;'>Loading...</span>");
                sb.AppendLine("<br/>");
                
                string txt = GetString(Resource.String.Please_Wait) + "...";
                
                sb.AppendLine(string.Format("<img src='Assets/www/Images/progressSpinner.gif' alt='{0}' style='margin-left:auto; margin-right:auto;'  />", txt));
                
                sb.AppendLine("<br/>");
                
                sb.AppendLine("</body>");
                
                return sb.ToString();
            } 
            catch (System.Exception ex) 
            {
                Logger.LogException (ex);
                return "";
            }
        }

        
        /// <summary>
        /// Fills the sharing subject, text and menu title from the current article and always
        /// returns true. The text follows the same HideTitle, date and author rules as GetHtml but
        /// as plain text. The title is HTML-encoded and the author is not, and the description
        /// keeps its markup after "??" is replaced.
        /// </summary>
        protected override bool GetArticleDataForSharing (out string subject, out string text, out string menuTitle)
        {
            menuTitle = GetString(Resource.String.Share_Email);

            // The subject is the filtered title even when the feed hides titles.
            subject = _rssItem.TitleFiltered;
            
            StringBuilder sb = new StringBuilder();
            
            if (!_feedDef.HideTitle)
            {
                // Title
                if (!string.IsNullOrEmpty(_rssItem.TitleFiltered)) 
                {
                    string titleFiltered = HtmlTagsRemover.HtmlEncode(_rssItem.TitleFiltered);
                    
                    sb.AppendLine(titleFiltered);
                }
                
                // Published Date and Author
                if (!string.IsNullOrEmpty(_rssItem.PubDate)) 
                {
                    sb.Append(_rssItem.PubDateTimeFormatted);
                }
                    
                // With both a date and an author the line reads "date,  by Name". The author line
                // ends with a newline, but a date alone does not, so the description then follows
                // on the same line.
                if (!string.IsNullOrEmpty(_rssItem.Author)) { 
                    if (!string.IsNullOrEmpty(_rssItem.PubDate)) {
                        sb.Append(", ");
                    }
                    sb.AppendLine(" by " + _rssItem.Author);
                }
            }
            
            sb.AppendLine(_rssItem.RichDescription.Replace("??", " "));
            
            sb.AppendLine(_rssItem.Url);
            
            text = sb.ToString ();

            return true;
        }
    }
}
