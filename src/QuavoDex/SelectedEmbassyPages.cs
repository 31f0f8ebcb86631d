/*
 * Holds the selected embassy's pages, their distinct category names and the pages of the selected
 * category as static lazy values. These are loaded through EmbassyPagesAccessor with the embassy
 * and language in AppSelections. Reset clears all three values. OnNewEmbassySelected resets them
 * and loads the pages again, and OnSelectedCategoryChanged clears only the filtered list. Pages
 * loads under _lockGetEmbassyPages, and RefreshPages swaps in freshly fetched pages under the same
 * lock.
 */
using System;
using System.Collections.Generic;
using Brirorex.Mobile.Framework;

namespace QuavoDex
{
    public static class SelectedEmbassyPages
    {
        static List<EmbassyPageRecord> _pagesFiltered = null;
        /// <summary>
        /// Kept until OnSelectedCategoryChanged or Reset. A null result is not kept, so the next
        /// read tries again.
        /// </summary>
        public static List<EmbassyPageRecord> PagesFiltered
        {
            get
            {
                if (_pagesFiltered == null)
                {
                    _pagesFiltered = GetPagesInCategory(AppSelections.SelectedCategory);
                }

                return _pagesFiltered;
            }
        }

        /// <summary>
        /// An empty name, "home" in any case, or a name not among CategoryNames returns the full
        /// page list. Otherwise it returns a new list of pages whose Category is equal. For
        /// example, pages in News, News and Video with "Video" give one page.
        /// </summary>
        public static List<EmbassyPageRecord> GetPagesInCategory(string categoryName)
        {
            try
            {
                if (String.IsNullOrEmpty(categoryName) || categoryName.ToLower() == "home")
                {
                    return SelectedEmbassyPages.Pages;
                }

                if (!SelectedEmbassyPages.CategoryNames.Contains(categoryName))
                {
                    return SelectedEmbassyPages.Pages;
                }

                if (SelectedEmbassyPages.Pages != null)
                {
                    List<EmbassyPageRecord> retVal = new System.Collections.Generic.List<EmbassyPageRecord>();

                    foreach (EmbassyPageRecord pageDef in Pages)
                    {
                        if (pageDef.Category == categoryName)
                        {
                            retVal.Add(pageDef);
                        }
                    }

                    return retVal;
                }

                return null;
            }
            catch (Exception exc)
            {
                Brirorex.Mobile.Framework.Logger.LogException(exc);

                return null;
            }
        }

        /// <summary>
        /// Without a network, it returns false and leaves the current pages in place. Once past
        /// that check, Reset runs before the fetch. If the fetch returns null, the next read of
        /// Pages reloads through GetEmbassyPages.
        /// </summary>
        public static bool RefreshPages()
        {
            if (!ZenleRen.Reachability.IsDefaultNetworkAvailable())
            {
                System.Console.WriteLine ("Error in SelectedEmbassyPages.RefreshPages(), No Internet connection. Using the old pages.");
                return false;
            }
        
			SelectedEmbassyPages.Reset();
    
            List<EmbassyPageRecord> newPages = EmbassyPagesAccessor.GetEmbassyPagesFresh(AppSelections.SelectedEmbassyId, AppSelections.SelectedLanguageCode);
        
            if (newPages != null)
            {
                // Written under _lockGetEmbassyPages, so a load of cached pages running on
                // another thread cannot overwrite the fresh ones.
                lock (_lockGetEmbassyPages)
                {
                    _pages = newPages;
                }
                return true;
            }
        
            System.Console.WriteLine ("Error in SelectedEmbassyPages.RefreshPages(), the new pages are empty. Using the old pages.");
            return false;
        }


        static object _lockGetEmbassyPages = new object();
        static List<EmbassyPageRecord> _pages = null;
        public static List<EmbassyPageRecord> Pages
        {
            get
            {
                bool lockTaken = false;
		        try {
                    // The lock makes sure only one thread loads _pages when it is null; the value
                    // is read for the return while the lock is still held.
                    System.Threading.Monitor.Enter (_lockGetEmbassyPages, ref lockTaken);

                    if (_pages == null)
                    {
                        _pages = EmbassyPagesAccessor.GetEmbassyPages(AppSelections.SelectedEmbassyId, AppSelections.SelectedLanguageCode);
                    }

                    return _pages;
                }
				finally {
					if (lockTaken) {
						System.Threading.Monitor.Exit(_lockGetEmbassyPages);
					}
				}
            }
        }

        static List<string> _categoryNames = null;
        /// <summary>
        /// Holds the distinct category names in the order pages are listed, built from Pages.
        /// </summary>
        public static List<string> CategoryNames
        {
            get
            {
                if (_categoryNames == null)
                {
                    // Kept only once it is filled, so a failed load is tried again on the next read.
                    List<string> categoryNames = new List<string>();
                    foreach (EmbassyPageRecord pageDef in SelectedEmbassyPages.Pages)
                    {
                        if (!categoryNames.Contains(pageDef.Category))
                        {
                            categoryNames.Add(pageDef.Category);
                        }
                    }
                    _categoryNames = categoryNames;
                }

                // Sorted in place on every read, so callers share and receive the same sorted
                // list.
                _categoryNames.Sort();

                return _categoryNames;
            }
        }

        public static void OnSelectedCategoryChanged()
        {
            _pagesFiltered = null;
        }

        /// <summary>
        /// Clears all cached values, then loads the pages for the newly selected embassy at once,
        /// under the same lock that Pages uses.
        /// </summary>
        public static void OnNewEmbassySelected()
        {
            Reset();
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(_lockGetEmbassyPages, ref lockTaken);
                if (_pages == null)
                {
                    _pages = EmbassyPagesAccessor.GetEmbassyPages(AppSelections.SelectedEmbassyId, AppSelections.SelectedLanguageCode);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(_lockGetEmbassyPages);
                }
            }
        }

        /// <summary>
        /// Clears all three values without taking the lock; the next reads reload them with the
        /// current AppSelections values.
        /// </summary>
        public static void Reset()
        {
            _categoryNames = null;
            _pages = null;
            _pagesFiltered = null;
        }

        /// <summary>
        /// Asks the accessor's cache directly rather than _pages, so it reflects what is stored on
        /// disk for the current embassy and language.
        /// </summary>
        public static bool HasPagesInCache
        {
            get
            {
                List<EmbassyPageRecord> cachedPages = EmbassyPagesAccessor.GetRecordsInCache(AppSelections.SelectedEmbassyId, AppSelections.SelectedLanguageCode);
                return (cachedPages != null && cachedPages.Count > 0);
            }
        }

        /// <summary>
        /// Returns the first page whose ID equals Id_In. It returns null when none match, and also
        /// when Pages is null, in which case the exception is logged.
        /// </summary>
        public static EmbassyPageRecord GetPageWithId(string Id_In)
        {
            try
            {
                List<EmbassyPageRecord> pages = SelectedEmbassyPages.Pages;

                foreach (EmbassyPageRecord currPage in pages)
                {
                    if (currPage.ID == Id_In)
                    {
                        return currPage;
                    }
                }

                return null;
            }
            catch (Exception exc)
            {
                Brirorex.Mobile.Framework.Logger.LogException (exc);
                return null;
            }
        }
    }
}
