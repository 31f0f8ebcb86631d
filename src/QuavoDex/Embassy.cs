/*
 * Serializable model of one embassy, with English and alternate-language names, image URLs and
 * landing text, plus helpers that choose which value to show. Display names fall back through the
 * country and title fields to the ID. The localized city and country choose between the alternate
 * and English value through IsUsingNativeLanguage.
 */
using System;

using Brirorex.Mobile.Framework;

namespace QuavoDex
{
    [Serializable]
    public class Embassy
    {
        public Embassy()
        {
        }

        public string ID { get; set; }
        public string TitleEng { get; set; }
        public string TitleAlt { get; set; }
        public string CountryEng { get; set; }
        public string CountryAlt { get; set; }
        public string CityEng { get; set; }
        public string CityAlt { get; set; }
        
        public string AltLanguageCode { get; set; }
        public string AltLanguageNameLocalized { get; set; }
        public string FlagImageUrl { get; set; }
        public string FacebookLogoUrl { get; set; }
        public string FlagWithSealUrl { get; set; }
        public string LandingPageParagraphEnglish { get; set; }
        public string LandingPageParagraphLocalized { get; set; }
        
        /// <summary>
        /// Maps CountryEng to a bundled flag file under Images/Flags/. The match is exact and
        /// case-sensitive, and any other value, including null, gives USA.png; for example, "Italy"
        /// yields Images/Flags/Italy.png.
        /// </summary>
        public string FlagImageFileNameInternal
        {
            get
            {
                string imageFileName = string.Empty;

                switch (this.CountryEng)
                {
                    case "Argentina":
                        imageFileName = "Argentina.png";
                        break;
                    case "China":
                        imageFileName = "China.png";
                        break;
                    case "India":
                        imageFileName = "India.png";
                        break;
                    case "Indonesia":
                        imageFileName = "Indonesia.png";
                        break;
                    case "Italy":
                        imageFileName = "Italy.png";
                        break;
                    case "Mexico":
                        imageFileName = "Mexico.png";
                        break;
                    case "Norway":
                        imageFileName = "Norway.png";
                        break;
                    case "Sweden":
                        imageFileName = "Sweden.png";
                        break;
                    default:
                        imageFileName = "USA.png";
                        break;
                }

                return "Images/Flags/" + imageFileName;
            }
        }

        /// <summary>
        /// Returns the first non-empty value of CountryEng, CountryAlt, TitleEng and TitleAlt, in
        /// that order, and otherwise ID, even if ID is null or empty.
        /// </summary>
        public string GetCountryOrTitle()
        {
            if (!string.IsNullOrEmpty(this.CountryEng))
                return this.CountryEng;
            else if (!string.IsNullOrEmpty(this.CountryAlt))
                return this.CountryAlt;
            else if (!string.IsNullOrEmpty(this.TitleEng))
                return this.TitleEng;
            else if (!string.IsNullOrEmpty(this.TitleAlt))
                return this.TitleAlt;            
            else
                return this.ID;
        }

        public string TitleToDisplay
        {
            get
            {
                return GetCountryOrTitle();
            }
        }

        /// <summary>
        /// Exact, case-sensitive match, so "en-US" or "en" give false.
        /// </summary>
        public bool IsEnglishOnly()
        {
            return this.AltLanguageCode == "en-us";
        }

        public string CityLocalized
        {
            get
            {
                // IsUsingNativeLanguage returns false from its try block, so this yields CityEng.
                // The same holds for CountryLocalized, which yields CountryEng.
                if (this.IsUsingNativeLanguage())
                    return this.CityAlt;
                else
                    return this.CityEng;
            }
        }

        public string CountryLocalized
        {
            get
            {
                if (this.IsUsingNativeLanguage())
                    return this.CountryAlt;
                else
                    return this.CountryEng;
            }
        }

        private bool IsUsingNativeLanguage()
        {
            try
            {
                return false;
            }
            catch(Exception ex)
            {
                Logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns the part before the first hyphen, so "zh-cn" gives "zh". A value with no hyphen
        /// comes back whole.
        /// </summary>
        private string GetLanguageCodePrefix(string valueIn)
        {
            string[] parts = valueIn.Split('-');
            if (parts == null || parts.Length == 0)
                return valueIn;

            return parts[0];
        }
    }



}
