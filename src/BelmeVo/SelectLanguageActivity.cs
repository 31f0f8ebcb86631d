/*
 * Setup step that lists English and, when the selected embassy has one, its alternate language.
 * The tapped row's code becomes AppSelections.SelectedLanguageCode, and the activity closes with
 * Ok. OnFinishedForController passes that result on to Controller.OnSelectLanguageFinished.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Widget;

using QuavoDex;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	/// <summary>
	/// Setup step 2: English and the selected embassy's other language, if it has one.
	/// </summary>
	[Activity(Label = "@string/USEmbassyMediaKit")]
	public class SelectLanguageActivity : SetupStepActivity
	{
		/// <summary>
		/// Kept parallel to the adapter rows: the code at index i belongs to the name shown in row
		/// i. For example, "en-us" is at 0 and the embassy's AltLanguageCode is at 1. This lets a
		/// click's Position map back to a code.
		/// </summary>
		private List<string> _languageCodes = new List<string>();

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.SelectLanguage);

			try
			{
				if (_startedByController)
				{
					FindViewById<TextView>(Resource.Id.selectLanguageTitle).Text = GetString(Resource.String.Step_2_of_2) + ": " + GetString(Resource.String.SelectLanguage);
				}

				ArrayAdapter<string> listAdapter = new ArrayAdapter<string>(this, Resource.Layout.sel_lang_list_item);

				_languageCodes.Add("en-us");
				// The row shows a localized language name, while the code stored for it stays
				// "en-us".
				listAdapter.Add(LanguageNamesLocalizer.GetLanguageNameLocalizedFromLanguageCode("en-us"));

				Embassy embassy = AppSelections.SelectedEmbassy;
				// A second row is added only for an embassy that is not English-only and has a
				// non-empty alternate code. Otherwise English is the only row and every click
				// gives position 0.
				if (!embassy.IsEnglishOnly() && !string.IsNullOrEmpty(embassy.AltLanguageCode))
				{
					_languageCodes.Add(embassy.AltLanguageCode);
					listAdapter.Add(embassy.AltLanguageNameLocalized);
				}

				ListView listView = FindViewById<ListView>(Resource.Id.languageListView);
				listView.Adapter = listAdapter;
				listView.ItemClick += listView_ItemClick;
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}

		private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			AppSelections.SelectedLanguageCode = _languageCodes[e.Position];

			CloseWithResult(Result.Ok);
		}

		protected override void OnFinishedForController(Result resultCode)
		{
			Controller.OnSelectLanguageFinished(this, resultCode);
		}
	}
}
