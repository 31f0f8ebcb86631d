/*
 * Keeps the embassy list in a static PersistentCache2 under a single key and serves lookups from
 * it. Reads accept a cached list even after it has expired. Only when nothing is cached does
 * GetEmbassies fill the cache. Filling the cache, which RefreshEmbassiesList also does, stores the
 * built-in one-entry list from GetTestEmbassiesList with AddSoExpires. DownloadEmbassiesList
 * separately converts the web service's embassy records into Embassy objects.
 */
using System;
using System.Collections.Generic;

using BelmeVo;
using Brirorex.Mobile.Framework;




namespace QuavoDex
{
    //===========================================================================
    public static class EmbassiesTable
    {
        //---------------------------------------------------------------------------------------------------------------------
        public static List<Embassy> GetEmbassies()
        {
            try
            {
                // A cached list is returned even if expired, because GetRecordsInCache ignores
                // expiry.
                List<Embassy> embassies = GetRecordsInCache();
                if (embassies != null)
                {
                    return embassies;
                }

                // If it's not in the cache then you get it for the first time by doing this, which also stores it in cache.
                Logger.WriteLine("WARNING: You forgot to call EmbassiesTable.RefreshEmbassiesList() before accessing the EmbassiesTable.GetEmbassies().");
                // With an empty cache, this call fills it as a side effect and returns the new
                // list, or null on failure.
                return GetEmbassiesFromServer();
            }
            catch( Exception ex)
            {
                Logger.LogException(ex);
                return null;
            }
        }

        //---------------------------------------------------------------------------------------------------------------------
        public static bool HasEmbassiesInCache
        {
            get
            {
                // True for any stored list, expired or not, including an empty one.
                List<Embassy> embassies = GetRecordsInCache();
                return embassies != null;
            }
        }



        //---------------------------------------------------------------------------------------------------------------------
        // Returns true if the refresh was sucessful.
        public static bool RefreshEmbassiesList()
        {
            // This reloads and re-stores the list; success means a non-null list came back.
            List<Embassy> embassies = GetEmbassiesFromServer();
            return (embassies!=null);
        }

        //---------------------------------------------------------------------------------------------------------------------
        public static Embassy GetEmbassyFromId(string embassyId)
        {
            try
            {
                List<Embassy> embassies = GetEmbassies();

                if (embassies != null)
                {
                    foreach (Embassy embassy in embassies)
                    {
                        // The comparison is a case-sensitive ordinal string match. The first match
                        // wins, and no match or no list gives null.
                        if (embassy.ID == embassyId)
                        {
                            return embassy;
                        }
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return null;
            }
        }

        //---------------------------------------------------------------------------------------------------------------------
       private static List<Embassy> GetRecordsInCache()
        {
            try
            {
                object data = _cache.GetValueEvenIfExpired(CacheKey);
                // A stored value of any other type counts as a miss.
                if ((data != null) && (data is List<Embassy>))
                {
                    return (List<Embassy>)data;
                }

                return null;
            }
            catch(Exception ex)
            {
                Logger.LogException(ex);
                return null;
            }
        }

        //---------------------------------------------------------------------------------------------------------------------
      private static List<Embassy> GetEmbassiesFromServer()
        {
            try
            {
                List<Embassy> embassies = null;

                // The list comes from GetTestEmbassiesList, not from the web service.
                embassies = GetTestEmbassiesList();


                if ( embassies != null)
                {
                    // The list is stored under the same key that GetRecordsInCache reads.
                    _cache.AddSoExpires(CacheKey, embassies);
                }

                return embassies;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return null;
            }
        }



        //---------------------------------------------------------------------------------------------------------------------
        private static string CacheKey
        {
          get
          {
              return "Embassies";
          } 
        }

        //---------------------------------------------------------------------------------------------------------------------
        private static List<Embassy> DownloadEmbassiesList()
        {
            try
            {
                // One GUID ties the before and after usage entries to this single request.
                Guid guid = Guid.NewGuid();
                                                                UsageTracking.AddUsageBeforeWebServiceRequest(guid, "getAllEmbassies", null);
                BelmeVo.MediaKitWebServices.MediaKit md = new BelmeVo.MediaKitWebServices.MediaKit();
                // The proxy's default URL is replaced with the value AppConstants derives from it.
                md.Url = AppConstants.GetAlternateWebServiceUrl(md.Url);

                BelmeVo.MediaKitWebServices.Embassy[] serviceResults = md.getAllEmbassies();

                // A null array returns early, so no after-request usage entry is recorded for that
                // call.
                if (serviceResults == null)
                {
                    Logger.WriteLine("ERROR: in EmbassiesTable.DownloadEmbassiesList();  It returned zero embassies.");
                    return null;
                }

                UsageTracking.AddUsageAfterWebServiceRequest(guid);

                List<Embassy> embassies = new List<Embassy>();
                foreach (BelmeVo.MediaKitWebServices.Embassy serviceResult in serviceResults)
                {
                    Embassy embassy = new Embassy();

                    // The service ID is converted to a string, and GetEmbassyFromId compares it as
                    // a string.
                    embassy.ID = serviceResult.ID.ToString();
                    embassy.TitleEng = serviceResult.title;
                    embassy.TitleAlt = serviceResult.localizedTitle;
                    embassy.AltLanguageCode = serviceResult.languageCode;
                    embassy.AltLanguageNameLocalized = serviceResult.localizedAlternateLanguageName;
                    embassy.CityEng = serviceResult.city;
                    embassy.CityAlt = serviceResult.localizedCity;
                    embassy.CountryEng = serviceResult.country;
                    embassy.CountryAlt = serviceResult.localizedCountry;

                    embassy.FlagImageUrl = serviceResult.flagUrl;
                    embassy.FacebookLogoUrl = serviceResult.facebookLogoUrl;
                    embassy.FlagWithSealUrl = serviceResult.flagWSealUrl;

                    embassy.LandingPageParagraphEnglish = serviceResult.landingPage;
                    embassy.LandingPageParagraphLocalized = serviceResult.localizedLandingPage;

                    embassies.Add(embassy);
                }

                return embassies;
            }
            catch (Exception ex)
            {
                // Any failure during the call or the mapping yields null, never a partial list.
                Logger.LogException(ex);
                return null;
            }
        }

        //---------------------------------------------------------------------------------------------------------------------
        public static List<Embassy> GetTestEmbassiesList()
        {
            // USA only:
            List<Embassy> embassies = new List<Embassy>()
            {
                    new Embassy()
                    { ID="6000", TitleEng="Member Association", TitleAlt="Member Association Network", CountryEng="United States", CountryAlt="United States", CityEng="", CityAlt="", AltLanguageCode="", FlagImageUrl="Images/Flags/USA.png"},
            };

            // A new one-entry list is built on every call.
            return embassies;
        }

        /// <summary>
        /// A single cache instance is shared by all of the table's static methods.
        /// </summary>
        static Brirorex.Mobile.Framework.PersistentCache2 _cache = new Brirorex.Mobile.Framework.PersistentCache2();
    }
}
