/*
 * A gallery content page that shows an embassy page record. The record's title goes into the
 * header label and its PageHtml is loaded into a WebView as a URL. Everything is set up in the
 * constructor, and PageDefinitionRecord lets the owner read back which record the page shows.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Webkit;

using QuavoDex;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    /********************************************************************************/
    public class TopWebContentPage : RelativeLayout, IContentPage
    {
        /********************************************************************************/
        private EmbassyPageRecord _pageDef;

        public TopWebContentPage(Context context, IAttributeSet attrs, EmbassyPageRecord pageDef)
            : base(context)
        {
            Initialize(pageDef);
        }

        /************************************/
        private void Initialize(EmbassyPageRecord pageDef)
        {
            _pageDef = pageDef;

            LayoutInflater vi = (LayoutInflater)base.Context.GetSystemService(Context.LayoutInflaterService);
            // Attaches the layout's views to this page so FindViewById below finds them.
            vi.Inflate(Resource.Layout.TopWebPageContentPage, this);

            try
            {
                if (_pageDef != null)
                {
                    TextView pageNumberLabel = this.FindViewById<TextView>(Resource.Id.pageNumberLabel);
                    if (pageNumberLabel != null)
                    {
                        // The label named for page numbers shows the record's title on this page.
                        pageNumberLabel.Text = _pageDef.Title;
                    }

                    Android.Webkit.WebView webView = this.FindViewById<Android.Webkit.WebView>(Resource.Id.pageContentWebView);
                    if (webView != null)
                    {
                        // PageHtml is handed to LoadUrl, so it is treated as an address, not as
                        // markup.
                        webView.LoadUrl(_pageDef.PageHtml);
                    }

                    // Usage is recorded for every non-null record, even when the layout has no
                    // WebView.
                    UsageTracking.AddUsage("ViewedContentPage", new string[] { _pageDef.ID });
                }
                else
                {
                    Logger.WriteLine("ERROR: The pageDef was Null in the TopWebPageContentPage::Initiliaze() method.");
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and the page is left as far as setup got.
                Logger.LogException(ex);
            }
        }

        /**************************************************/
        public EmbassyPageRecord PageDefinitionRecord
        {
            get
            {
                // Null when the page was built without a record.
                return _pageDef;
            }
        }

    }
}
