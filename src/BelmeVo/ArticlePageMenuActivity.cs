/*
 * Supplies the options menu for article pages and the two article actions, sharing the page and
 * opening the item's link, on top of MediaKitMenuActivity. Both actions get their data from
 * virtual getters. The base versions of those getters log a warning and return nothing usable, so
 * a subclass must override GetArticleLinkUrl and GetArticleDataForSharing before either action
 * does anything.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Util;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using Android.OS;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    public class ArticlePageMenuActivity : MediaKitMenuActivity
    {
        /// <summary>
        /// Item IDs and display order differ. menuOrder runs 1 to 6 in the order listed, so home,
        /// back, forward, refresh, share and open link appear in that sequence, while their IDs are
        /// 1, 3, 4, 2, 6 and 5. The ID is what IMenuItem.ItemId reports when an item is picked.
        /// Returning true makes the menu show.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            int menuOrder = 1;
            IMenuItem item = null;

            item = menu.Add(0, 1, menuOrder++, Resource.String.menu_embassy_home); 
            item.SetIcon(Resource.Drawable.ic_menu_home);

            item = menu.Add(0, 3, menuOrder++, Resource.String.menu_go_back); 
            item.SetIcon(Resource.Drawable.ic_menu_back);

            item = menu.Add(0, 4, menuOrder++,  Resource.String.menu_go_forward); 
            item.SetIcon(Resource.Drawable.ic_menu_forward);

            item = menu.Add(0, 2, menuOrder++,  Resource.String.menu_refresh); 
            item.SetIcon(Resource.Drawable.ic_menu_refresh);      
      
            item = menu.Add(0, 6, menuOrder++, Resource.String.share_this_page); 
            item.SetIcon(Resource.Drawable.ic_menu_share); 
              
            item = menu.Add(0, 5, menuOrder++, Resource.String.open_rss_item_link); 
            item.SetIcon(Resource.Drawable.ic_menu_info_details); 
                        
            return true;
        }

       protected override void ShareThisPage()
        {
            string articleSubject, articleText, menuTitle;
            bool success = GetArticleDataForSharing(out articleSubject, out articleText, out menuTitle);

            // When the getter reports failure, nothing is sent. Otherwise a plain-text ACTION_SEND
            // intent goes through a chooser titled with menuTitle.
            if (success)
            {           
                Intent intent = new Intent(Intent.ActionSend);
                intent.SetType("text/plain");
                intent.PutExtra(Intent.ExtraSubject, articleSubject);
                intent.PutExtra(Intent.ExtraText, articleText);              
                StartActivity(Intent.CreateChooser(intent, menuTitle));
             }
        }
        
        protected override void OpenTheRssItemLink()
        {
            string linkUrl = GetArticleLinkUrl();

            // A null or empty URL, which is what the base GetArticleLinkUrl returns, opens
            // nothing.
            if (!string.IsNullOrEmpty(linkUrl))
            {
            Android.Net.Uri uri = Android.Net.Uri.Parse(linkUrl);
            Intent intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
            }
        }
        
        protected virtual string GetArticleLinkUrl() 
        {
            Logger.WriteLine("WARNING: The GetArticleLinkUrl() method of ArticlePageMenuActivy was not implemented and as a result no article link will be opened.");
            return string.Empty;
        }
   
        protected virtual bool GetArticleDataForSharing(out string subject, out string text, out string menuTitle) 
        {
            subject = ""; 
            text = ""; 
            menuTitle = "test menu title"; 
            Logger.WriteLine("WARNING: The GetArticleData() method of ArticlePageMenuActivy was not implemented and as a result no article data will be shared.");
            return false;
        }
    }
}
