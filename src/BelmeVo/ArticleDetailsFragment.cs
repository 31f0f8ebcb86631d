/*
 * Builds the view for one RSS item. The four-argument constructor stores the item, its feed
 * definition, its position and the total item count. OnCreateView passes these, with the host
 * activity, to GenFeedArticleDetailsPage and returns that page as the fragment's view. If no item
 * was given, or building the page throws, the exception is logged and OnCreateView returns null.
 */
using System;
using System.Json;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using Android.Support.V4.App;

using MediaKit;
using Brirorex.Mobile.Framework;


namespace BelmeVo
{
    class ArticleDetailsFragment : Android.Support.V4.App.Fragment
    {
        private const string KEY_CONTENT = "TestFragment:Content";

        private Brirorex.Mobile.Framework.RssItemRecord mContent;
        private MediaKit.FeedDefinition _feedDef;

        private int _count;
        private int _position = 0;

        bool Welcome = true;

        /// <summary>
        /// Android re-creates fragments through this constructor. A fragment built this way has a
        /// null mContent, so it shows no page.
        /// </summary>
        public ArticleDetailsFragment() : base ()
        {
        }

        public ArticleDetailsFragment(Brirorex.Mobile.Framework.RssItemRecord content, MediaKit.FeedDefinition feedDef, int count, int position)
        {
            _count = count;
            mContent = content;
            _feedDef = feedDef;
            _position = position;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                Bundle savedInstanceState) {


            try
            {
                Brirorex.Mobile.Framework.RssItemRecord item = mContent;
                if(item != null)
                {
                        
                    string updateString = item.Title + item.PubDate + item.Id;

                    Logger.WriteLineDebugging("ArticleDetailsPagesGalleryAddapter.GetView() : Creating a new version of the page. == " + item.Title);


                    // The page receives the activity as its context, plus the position and count
                    // stored by the constructor.
                    return new GenFeedArticleDetailsPage(Activity, item, _feedDef, _position, _count);
                }
            } 
            catch (Exception ex) {        
                Logger.LogException(ex);
            }
         
            return null;        
        }
    }
} 
