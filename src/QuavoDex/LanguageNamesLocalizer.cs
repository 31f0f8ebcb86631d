/*
 * Turns a language code such as "en-US" into a language name shown in the user's language, in two
 * steps. The code's first part is looked up in a fixed table of English names, and that English
 * name is then looked up in a table read from the LanguageNames.xml asset. Both tables are built
 * once on first use and kept in static fields. Any lookup that fails is logged and falls back to
 * its input.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;

using Brirorex.Mobile.Framework;

namespace QuavoDex
{
	/// <summary>
	/// Used to find the language name of the language used
	/// to display the text for the current user-interface.
	/// </summary>
	public static class LanguageNamesLocalizer
	{
		private static Dictionary<string, string> _languageCodesToEnglishNameTable = null;
		private static Dictionary<string, string> _languageTable = null;

		public static string GetLanguageNameLocalizedFromLanguageCode(string languageCode)
		{
			// Example: "en-US" gives "en", then "English", then that key's entry from the asset.
			// An unlisted code such as "pt-BR" passes through both lookups unchanged.
			return GetLanguageNameLocalized(GetLanguageNameInEnglishFromLanguageCode(languageCode));
		}

		public static string GetLanguageNameInEnglishFromLanguageCode(string languageCodeRaw)
		{
			InitializeLanguageCodeNamesTable();
			try
			{
				// Extract just the language code part from a raw language code.  For example, "en-US" is the raw language code.  
				// We need just the first part of the language code, which in this example would be "en".
				string[] arCodes = languageCodeRaw.Split('-');
				string languageCode = arCodes[0];

				// A code missing from the table throws KeyNotFoundException, and a null code
				// throws on Split; both land in the catch.
				return _languageCodesToEnglishNameTable[languageCode];
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
				return languageCodeRaw;
			}
		}

		public static string GetLanguageNameLocalized(string languageNameEnglish)
		{
			Initialize();
			try
			{
				return _languageTable[languageNameEnglish];
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
				return languageNameEnglish;     // Return the English name as a fail-safe measure
			}
		}

		private static void InitializeLanguageCodeNamesTable()
		{
			if (_languageCodesToEnglishNameTable != null)
			{ return; }

			_languageCodesToEnglishNameTable = new Dictionary<string, string>();

			_languageCodesToEnglishNameTable["en"] = "English";
			_languageCodesToEnglishNameTable["id"] = "Indonesian";
			_languageCodesToEnglishNameTable["ko"] = "Korean";
			_languageCodesToEnglishNameTable["es"] = "Spanish";
			_languageCodesToEnglishNameTable["sv"] = "Swedish";
			_languageCodesToEnglishNameTable["it"] = "Italian";
			_languageCodesToEnglishNameTable["ja"] = "Japanese";
			_languageCodesToEnglishNameTable["zh"] = "Chinese";
			_languageCodesToEnglishNameTable["ar"] = "Arabic";
			_languageCodesToEnglishNameTable["no"] = "Norwegian";
			_languageCodesToEnglishNameTable["da"] = "Danish";
			_languageCodesToEnglishNameTable["nl"] = "Dutch";
		}

		private static void Initialize()
		{
			if (_languageTable != null)
			{ return; }

			string key = string.Empty;
			string localizedValue = string.Empty;
			_languageTable = new Dictionary<string, string>();
			try
			{
				string fileNameLocalizedDataFile = "LanguageNames.xml";

				using (XmlTextReader reader = new XmlTextReader(Application.Context.Assets.Open(fileNameLocalizedDataFile)))
				{
					// Setting XmlResolver to null stops the reader from resolving external
					// resources referenced by the file.
					reader.XmlResolver = null;
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							switch (reader.Name)
							{
								case "key":
									{
										reader.Read();
										key = reader.Value;
										break;
									}
								case "string":
									{
										reader.Read();
										localizedValue = reader.Value;
										// Each string element is paired with the most recent key
										// element before it. A repeated key makes Add throw, which
										// ends the load; the entries read so far are kept, and the
										// table is never reloaded.
										_languageTable.Add(key, localizedValue);

										key = string.Empty;
										localizedValue = string.Empty;
										break;
									}
								default:
									{
										break;
									}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
				Logger.WriteLine("Localization - LoadTranslations: {0}", ex.ToString());
			}
		}
	}
}
