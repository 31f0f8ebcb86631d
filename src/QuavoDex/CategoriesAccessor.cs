/*
 * Gets an embassy's category list from the persistent cache if one is stored, even after it
 * expires, and otherwise downloads it from the MediaKit web service. A fresh download is stored
 * with the settings life span. Usage tracking is recorded before the request, and after it only
 * when it returns records. GetCategoryIdFromName searches the list for the embassy selected in
 * AppSelections.
 */
using System;
using System.Collections.Generic;
using Brirorex.Mobile.Framework;

namespace QuavoDex
{
    public static class CategoriesAccessor
    {       
        static PersistentCache2 _cache = new PersistentCache2();

        /// <summary>
        /// A null download is still written, but GetRecordsInCache rejects a null value, so the
        /// next call tries the server again.
        /// </summary>
        public static List<CategoryRecord> GetCategories(string embassyId)
        {
            List<CategoryRecord> cachedData = GetRecordsInCache(embassyId);
            if (cachedData != null)
            {
                return cachedData;
            }

            return GetRecordsFromServer(embassyId);
        }

        /// <summary>
        /// Matches the English or the localized title exactly and returns the first match's Id as
        /// text. It returns "" when nothing matches and, through the catch, when the list is null.
        /// </summary>
        public static string GetCategoryIdFromName(string categoryName)
        {
            try
            {
                List<CategoryRecord> cachedData = GetCategories(AppSelections.SelectedEmbassyId);
                foreach (CategoryRecord record in cachedData)
                {
                    if (record.TitleEnglish == categoryName || record.TitleLocalized == categoryName)
                    {
                        return record.Id.ToString();
                    }
                }

                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        static List<CategoryRecord> GetRecordsInCache(string embassyId)
        {
            object values = _cache.GetValueEvenIfExpired(GetCacheKey(embassyId));
            // A stored value of any other type counts as a miss.
            if (values != null && values is List<CategoryRecord>)
            {
                return (List<CategoryRecord>)values;
            }

            return null;
        }

        static List<CategoryRecord> GetRecordsFromServer(string embassyId)
        {
            List<CategoryRecord> CategoryRecords = DownloadRecords(embassyId);
            _cache.AddSoExpires(GetCacheKey(embassyId), CategoryRecords);
            return CategoryRecords;
        }

        static string GetCacheKey(string embassyId)
        {
            // For example, embassy id "abc" gives the key "CategoriesForEmbassy/abc", which
            // PersistentCache2 then hashes into a file name.
            return "CategoriesForEmbassy/" + embassyId;
        }

        static List<CategoryRecord> DownloadRecords(string embassyId)
        {
            try
            {
                System.Guid transId = System.Guid.NewGuid();
                UsageTracking.AddUsageBeforeWebServiceRequest(transId, "getCategories", new string[] { embassyId });

                BelmeVo.MediaKitWebServices.MediaKit webService = new BelmeVo.MediaKitWebServices.MediaKit();
                webService.Url = Brirorex.Mobile.Framework.AppConstants.GetAlternateWebServiceUrl(webService.Url);

                // The id must be in Guid format; otherwise the FormatException is caught below and
                // null is returned.
                System.Guid embassyIdAsGuid = new Guid(embassyId);

                BelmeVo.MediaKitWebServices.Category[] records = webService.getCategories(embassyIdAsGuid);

                // Returns before AddUsageAfterWebServiceRequest, so a request that yields nothing
                // gets only the "before" usage entry.
                if (records == null)
                {
                    Logger.WriteLine("ERROR: in CategoriesAccessor.DownloadRecords();  It returned zero embassies.");
                    return null;
                }

                UsageTracking.AddUsageAfterWebServiceRequest(transId);

                List<CategoryRecord> recordsOut = new List<CategoryRecord>();
                foreach (BelmeVo.MediaKitWebServices.Category record in records)
                {
                    CategoryRecord newRecord = new CategoryRecord();
                    newRecord.Id = record.ID;
                    newRecord.TitleEnglish = record.title;
                    newRecord.TitleLocalized = record.alternateTitle;
                    newRecord.Order = Utilities.ConvertIntSafe(record.order);

                    recordsOut.Add(newRecord);
                }
                return recordsOut;
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
                return null;
            }
        }

    }

    /// <summary>
    /// Needed because category lists are written to disk with BinaryFormatter.
    /// </summary>
    [Serializable]
    public class CategoryRecord
    {
        public string TitleEnglish { get; set; }

        public string TitleLocalized { get; set; }

        public int Order { get; set; }

        public int Id{ get; set; }


    }

}
