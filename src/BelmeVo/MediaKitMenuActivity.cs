/*
 * Base activity that gives its subclasses a shared options menu, a header with the selected
 * embassy's flag and a subtitle, and navigation to the selected embassy's pages.
 * OnCreateOptionsMenu adds the fixed items and then up to two shortcut items, taken from the pages
 * flagged ShowOnHomePage. OnMenuItemSelected maps each item ID to an activity, the pages dialog or
 * a shortcut. Shortcuts and picks in the pages dialog both end in OpenPageInCategory2, which opens
 * the category gallery at the chosen page's index. Subclasses supply the subtitle, sharing and
 * link opening through the virtual hooks, and call SetupHeaderFields once their layout is set.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

using QuavoDex;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
    public class MediaKitMenuActivity : Activity
    {
        /// <summary>
        /// OnCreateOptionsMenu and OnMenuItemSelected share these item IDs, and the switch
        /// dispatches on the value alone. Each ID must therefore differ from the others and from
        /// the shortcut IDs.
        /// </summary>
        protected const int HOME_ITEM_ID = 1;
        protected const int SETTINGS_ITEM_ID = 2;
        protected const int PAGES_ITEM_ID = 3;
        protected const int ABOUT_ITEM_ID = 4;
        protected const int SHARE_ITEM_ID = 5;
        protected const int OPEN_ITEM_ID = 6;

        // Built-in Shortcut Menu Items:
        protected const int SHORTCUT_1_ITEM_ID = 11;
        /// <summary>
        /// OnMenuItemSelected maps SHORTCUT_1 and SHORTCUT_2 to indexes 0 and 1 of the
        /// GetShortcutPages list.
        /// </summary>
        protected const int SHORTCUT_2_ITEM_ID = 12;
        
        /// <summary>
        /// ShowDialog receives this dialog ID, and OnCreateDialog and OnPrepareDialog recognise the
        /// pages dialog by it.
        /// </summary>
        private const int PAGES_MENU_DIALOG = 1;
        
        //----------------------------------------------------------------------------------
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // This runs first, so any code that reads SettingsAccessor.CurrentActivity sees this
            // activity.
            Brirorex.Mobile.Framework.SettingsAccessor.CurrentActivity = this;
            
            // RequestWindowFeature must run before any content is set. Subclasses therefore call
            // base.OnCreate before SetContentView, as PagesInCategoryListActivity does.
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
        }

        //----------------------------------------------------------------------------------
        protected void SetupHeaderFields()
        {
            // Both header views are optional, and a layout without one of them skips that part.
            // FindViewById only finds them once the layout is set.
            ImageView imageView = FindViewById<ImageView>(Resource.Id.EmbassyFlagLogo);
            if (imageView != null)
            {
                // The flag-with-seal URL is resolved to a local file path, and the bitmap is
                // decoded from that file.
                string localFilename = DownloadedFilesCache.GetOrDownloadFile2(AppSelections.SelectedEmbassy.FlagWithSealUrl);
   
                Bitmap bitmap = BitmapFactory.DecodeFile(localFilename);
                imageView.SetImageBitmap(bitmap);
            }

            TextView titleView = FindViewById<TextView>(Resource.Id.YourTextView);
            // An empty subtitle, which is the base default, leaves the title view's existing text
            // in place.
            if ((titleView != null) && (GetPageSubtitle() != string.Empty))
            {
                titleView.Text = GetPageSubtitle();
            }
        }

        //----------------------------------------------------------------------------------
        protected virtual string GetPageSubtitle()
        {
            return string.Empty;
        }

        //----------------------------------------------------------------------------------
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The base result is returned unchanged; adding items here does not affect it.
            bool baseValue = base.OnCreateOptionsMenu(menu);
            
            int groupId = 0;
            int menuItemOrder = 1;
            IMenuItem item = null;

            // menuItemOrder rises by one per added item. With two shortcuts the orders are Home 1,
            // Pages 2, About 3, Settings 4, then 5 and 6 for the shortcuts.
            item = menu.Add(groupId, HOME_ITEM_ID, menuItemOrder++, Resource.String.MenuText_Home);
            item.SetIcon(Resource.Drawable.home);

            // The list is null when no pages are loaded or the lookup failed, and then no shortcut
            // items are added.
            List<EmbassyPageRecord> shortcutPages = GetShortcutPages();

            item = menu.Add(groupId, PAGES_ITEM_ID, menuItemOrder++, Resource.String.MenuText_IndividualPages);
            item.SetIcon(Resource.Drawable.folder);

            item = menu.Add(groupId, ABOUT_ITEM_ID, menuItemOrder++, Resource.String.MenuText_AboutThisApp);
            item.SetIcon(Resource.Drawable.about);

            item = menu.Add(groupId, SETTINGS_ITEM_ID, menuItemOrder++, Resource.String.MenuText_Settings);
            item.SetIcon(Resource.Drawable.settings);

            if (shortcutPages!=null)
            {
                if (shortcutPages.Count >= 1)
                {
                    EmbassyPageRecord page = shortcutPages[0];
                    // The page title becomes the item text, and the page's IconId is mapped to a
                    // drawable for the item icon.
                    item = menu.Add(groupId, SHORTCUT_1_ITEM_ID, menuItemOrder++, new SpannableString(page.Title));
                    item.SetIcon(PageIconResourcesMap.GetResourceIdForPageIcon(page.IconId));
                }

                if (shortcutPages.Count >= 2)
                {
                    EmbassyPageRecord page = shortcutPages[1];
                    item = menu.Add(groupId, SHORTCUT_2_ITEM_ID, menuItemOrder++, new SpannableString(page.Title));
                    item.SetIcon(PageIconResourcesMap.GetResourceIdForPageIcon(page.IconId));
                }
            } 

            return baseValue;
        }

        //----------------------------------------------------------------------------------
        public override bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            Logger.WriteLineDebugging(string.Format("MediaKitMenuActivity.OnMenuItemSelected() - featureId = {0}, item.Title = {1}, item.ItemId = {2}", featureId, item.TitleFormatted, item.ItemId));

            switch (item.ItemId)
            {
                // Home returns to TopLevelActivity through StartActivityClearTop, with the GoHome
                // extra set to true.
                case HOME_ITEM_ID:
                    Intent intent = new Intent(this, typeof(TopLevelActivity));
                    intent.PutExtra("GoHome", true);
                    StartActivityClearTop(intent);

                    break;
                case SETTINGS_ITEM_ID:
                    // The settings page is started for a result, with request code 0.
                    StartActivityForResult(new Intent(this, typeof(SettingsPageActivity)), 0);
                    break;
                case PAGES_ITEM_ID:
                    // This shows the managed pages dialog. Android calls OnCreateDialog the first
                    // time and OnPrepareDialog before every show.
                    ShowDialog(PAGES_MENU_DIALOG);
                    break;
                case ABOUT_ITEM_ID:
                    StartActivityClearTop(new Intent(this, typeof(AboutPageActivity)));
                    break;

                // OnCreateOptionsMenu adds no SHARE or OPEN item. These IDs reach the virtual
                // hooks, which do nothing unless a subclass overrides them.
                case SHARE_ITEM_ID:
                    ShareThisPage();
                    break;

                case OPEN_ITEM_ID:
                    OpenTheRssItemLink();
                    break;

                // The shortcut IDs map to list indexes 0 and 1, in the same order
                // OnCreateOptionsMenu added them.
                case SHORTCUT_1_ITEM_ID:
                    OpenShortcutPage(0);
                    break;

                case SHORTCUT_2_ITEM_ID:
                    OpenShortcutPage(1);
                    break;

                default:
                    Logger.WriteLineDebugging("MediaKitMenuActivity.OnMenuItemSelected() - WARNING");
                    break;
            }

            // The method returns true for every item, unknown IDs included, which marks each
            // selection as handled.
            return true;
        }

        //----------------------------------------------------------------------------------
        protected void StartActivityClearTop(Intent intent)
        {
            // With ClearTop, if the target activity is already in the task, the activities above
            // it are finished.
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.BroughtToFront);
            StartActivity(intent);
        }

        //----------------------------------------------------------------------------------
        protected virtual void ShareThisPage()
        {
            // Implementation is in derived class
        }

        //----------------------------------------------------------------------------------
        protected virtual void OpenTheRssItemLink()
        {
            // Implementation is in derived class
        }

        //----------------------------------------------------------------------------------
        protected override Dialog OnCreateDialog(int id)
        {
            if (id == PAGES_MENU_DIALOG)
            {
                // Usage is counted when the dialog is created. Later shows reuse the dialog and
                // only pass through OnPrepareDialog.
                QuavoDex.UsageTracking.AddUsage("ViewedMenuPage");

                MkPagesDialog resultDlg = new MkPagesDialog(this);
                // A page picked in the dialog comes back through OpenPageInCategory.
                resultDlg.OpenPageCallback = OpenPageInCategory;
                return resultDlg;
            }
            else
            {
                return base.OnCreateDialog(id);
            }
        }

        //----------------------------------------------------------------------------------
        protected override void OnPrepareDialog(int id, Dialog dialog)
        {
            if (id == PAGES_MENU_DIALOG)
            {
                MkPagesDialog pagesDialog = (MkPagesDialog)dialog;
                // This runs before every show and passes the application context, not the
                // activity.
                pagesDialog.DoOnCreateDialog(this.ApplicationContext);
                return;
            }
            else
            {
                base.OnPrepareDialog(id, dialog);
            }
        }
        //----------------------------------------------------------------------------------
        private void OpenShortcutPage(int index)
        {
            try
            {
                List<EmbassyPageRecord> shortcutPages = GetShortcutPages();
                // The list is read again at click time. An index past its end, such as index 1
                // when only one page is flagged, does nothing.
                if ((shortcutPages!=null) && (shortcutPages.Count > index))
                {
                    EmbassyPageRecord page = shortcutPages[index];
                    if (page != null)
                    {
                        OpenPageInCategory(page);
                    }
               }

            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        //----------------------------------------------------------------------------------
        public void OpenPageInCategory(EmbassyPageRecord page)
        {
            // A null page from the dialog callback is ignored.
            if (page != null)
            {
                OpenPageInCategory2(page, this);
            }
        }

         //----------------------------------------------------------------------------------
        public static void OpenPageInCategory2(EmbassyPageRecord pageIn, Context context)
        {
            try
            {
                // The local flag is false, so control goes to the gallery branch. The other branch
                // would open the page's own activity type with just the page ID.
                bool launchAPageActivity = false;
                if (launchAPageActivity)
                {
                    Type type = EmbassyPageActivityTypeMap.GetPageActivityType(pageIn);

                    Intent listIntent = new Intent(context, type);
                    listIntent.PutExtra("Page_Id", pageIn.ID);
                    context.StartActivity(listIntent);
                }
                else
                {
                    // The gallery intent carries the page ID, the page's index within its category
                    // and the category name.
                    Intent galleryIntent = new Intent(context, typeof(PagesInCategoryGalleryActivity));
                    List<EmbassyPageRecord> pages = SelectedEmbassyPages.GetPagesInCategory(pageIn.Category);
                    int position = GetIndexOfPageInCategory(pageIn);
                    galleryIntent.PutExtra("Page_Id", pageIn.ID);
                    galleryIntent.PutExtra("Page_Index", position);
                    galleryIntent.PutExtra("Category", pageIn.Category);
                    context.StartActivity(galleryIntent);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        //----------------------------------------------------------------------------------
        public static int GetIndexOfPageInCategory(EmbassyPageRecord pageIn)
        {
            List<EmbassyPageRecord> records = SelectedEmbassyPages.GetPagesInCategory(pageIn.Category);

            // Starting at -1 and incrementing before the test makes the result the zero-based
            // position. For a category with pages A, B and C, and pageIn B, the loop stops at 1.
            // An empty category gives -1.
            int index = -1;
            foreach (EmbassyPageRecord record in records)
            {
                index++;
                if (record.ID == pageIn.ID)
                    break;
            }

            return index;
        }

        //----------------------------------------------------------------------------------
        private static List<EmbassyPageRecord> GetShortcutPages()
        {
            try
            {
                // A null Pages list means pages aren't loaded, and callers treat the null result
                // as no shortcuts.
                if (SelectedEmbassyPages.Pages == null)
                    return null;

                List<EmbassyPageRecord> shortcutPages = new List<EmbassyPageRecord>();

                // Pages keep their order in Pages, so the first two flagged pages become the two
                // shortcut items.
                foreach (EmbassyPageRecord page in SelectedEmbassyPages.Pages)
                {
                    if (page.ShowOnHomePage)
                    {
                        shortcutPages.Add(page);
                    }
                }

                return shortcutPages;
            }
            catch (Exception ex)
            {
                // An exception also yields null rather than an empty list.
                Logger.LogException(ex);
                return null;
            }
        }
    
    }
}
