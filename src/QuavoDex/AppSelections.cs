/*
 * Holds the selected embassy, language and category in static fields. On first read they are
 * loaded from PersistentCache2 under one key. Whenever a setter changes a value, all three are
 * written back as one AppSelectionsData record. Changing the embassy or the language also clears
 * the category, which stores its own change too, so one change can write the cache twice. While
 * Testing_Dont_Select_Embassy is set, the cache is never read, and a fixed id and the first test
 * embassy are returned instead.
 */
using System;
using System.Xml.Serialization;
using Brirorex.Mobile.Framework;

namespace QuavoDex
{
    /// <summary>
    /// This class is to hold settings that, from the point of view of the
    /// user, are actual "settings", like which embassy to display for.
    /// </summary>
    public static class AppSelections
    {
        private static string _selectedCategory = string.Empty;

        /// <summary>
        /// These defaults stay in effect until a valid cached record is loaded.
        /// </summary>
        private static string _selectedEmbassyId = "6000";

        private static string _selectedLanguageCode = "en-us";

        public static bool Testing_Dont_Select_Embassy = false;

        public static string SelectedCategory
        {
            get { InitializeData(); return _selectedCategory; }
            // Setters compare against and write the in-memory fields without loading the cache
            // first. Assigning the same value writes nothing.
            set
            {
                bool isSelectedCategoryChanged = (_selectedCategory != value);
                _selectedCategory = value;
                if (isSelectedCategoryChanged)
                    StoreUpdates();
            }
        }

        public static Embassy SelectedEmbassy
        {
            get
            {
                string id = SelectedEmbassyId;
                // A null or empty id yields no embassy, which makes HasSelectedEmbassy false.
                if (string.IsNullOrEmpty(id)) return null;
                if (Testing_Dont_Select_Embassy)
                {
                    return EmbassiesTable.GetTestEmbassiesList()[0];
                }
                else
                {
                    return EmbassiesTable.GetEmbassyFromId(id);
                }
            }
        }

        public static string SelectedEmbassyId
        {
            get
            {
                InitializeData();
                if (Testing_Dont_Select_Embassy)
                {
                    return "513b0614-af53-4b9b-9997-96f3b67ade98";
                }
                else
                {
                    return _selectedEmbassyId;
                }
            }
            set
            {
                bool isSelectedEmbassyIdChanged = (_selectedEmbassyId != value);
                _selectedEmbassyId = value;
                if (isSelectedEmbassyIdChanged)
                {
                    //the category must be cleared because it is specific to the embassy.
                    SelectedCategory = string.Empty;
                    StoreUpdates();
                }
            }
        }

        public static string SelectedLanguageCode
        {
            // The getter returns the literal "en-us", not _selectedLanguageCode. The stored field
            // only reaches the cache, and IsEnglishSelected therefore always reads true.
            get { InitializeData(); return "en-us"; }
            set
            {
                bool isSelectedLanguageCodeChanged = (_selectedLanguageCode != value);
                _selectedLanguageCode = value;
                if (isSelectedLanguageCodeChanged)
                {
                    //if a language code has changed, the content must be updated, so clear the category.
                    SelectedCategory = string.Empty;
                    StoreUpdates();
                }
            }
        }

        public static bool IsEnglishSelected
        {
            get { return (SelectedLanguageCode == "en-us"); }
        }

        public static bool HasSelectedEmbassy
        {
            get { return (SelectedEmbassy != null); }
        }

        /// <summary>
        /// Takes a snapshot of all three fields, not just the one that changed, and adds it under
        /// the single cache key.
        /// </summary>
        private static void StoreUpdates()
        {
            PersistentCache2 cache = new PersistentCache2();
            AppSelectionsData data = new AppSelectionsData();
            data.EmbassyId = _selectedEmbassyId;
            data.LanguageCode = _selectedLanguageCode;
            data.Category = _selectedCategory;
            cache.Add(CacheKey, data);
        }

        private static string CacheKey = "AppSelectionsData";
        private static bool _isInitialized = false;

        /// <summary>
        /// _isInitialized is set only after a valid AppSelectionsData has been read. When nothing
        /// is cached, or the entry has another type, the defaults stay and every later getter tries
        /// the cache again. The same holds until a setter has stored a record that a later read
        /// picks up.
        /// </summary>
        private static void InitializeData()
        {
            if (Testing_Dont_Select_Embassy)
            {
                return;
            }

            if (!_isInitialized)
            {
                PersistentCache2 cache = new PersistentCache2();
                object obj = cache.GetValueEvenIfExpired(CacheKey);
                if (obj == null)
                {
                    Logger.WriteLineDebugging("In AppSelections.InitializeData() - There is no cached data.");
                }
                else if (obj is AppSelectionsData)
                {
                    AppSelectionsData data = (AppSelectionsData)obj;
                    _selectedEmbassyId = data.EmbassyId;
                    _selectedLanguageCode = data.LanguageCode;
                    _selectedCategory = data.Category;
                    _isInitialized = true;
                }
                else
                {
                    Logger.WriteLine("AppSelections.InitializeData(): BAD CACHED OBJECT or no cached object.");
                }
            }
        }
    }

    /// <summary>
    /// This is the record written to and read from the cache, holding the three selections as
    /// strings.
    /// </summary>
    [Serializable]
    public class AppSelectionsData
    {
        public string EmbassyId { get; set; }

        public string LanguageCode { get; set; }

        public string Category { get; set; }
    }
}
