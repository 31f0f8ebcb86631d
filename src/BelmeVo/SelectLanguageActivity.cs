using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using QuavoDex;
using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	/// <summary>
	/// Setup step 2: English and the selected embassy's other language, if it has one. Started by
	/// Controller (with the "StartedByController" extra) it hands its result to Controller;
	/// started by Settings it returns its result with SetResult.
	/// </summary>
	[Activity(Label = "@string/USEmbassyMediaKit")]
	public class SelectLanguageActivity : Activity
	{
		private List<string> _languageCodes = new List<string>();
		private bool _startedByController = false;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// Required for using SettingsAccessor class
			SettingsAccessor.CurrentActivity = this;

			RequestWindowFeature(WindowFeatures.NoTitle);
			SetContentView(Resource.Layout.SelectLanguage);

			try
			{
				_startedByController = Intent.GetBooleanExtra("StartedByController", false);

				if (_startedByController)
				{
					TextView titleView = FindViewById<TextView>(Resource.Id.selectLanguageTitle);
					if (titleView != null)
					{
						titleView.Text = GetString(Resource.String.Step_2_of_2) + ": " + GetString(Resource.String.SelectLanguage);
					}
				}

				ListView listView = FindViewById<ListView>(Resource.Id.languageListView);
				if (listView == null)
				{
					Logger.WriteLine("ERROR - The ListView was not found in SelectLanguageActivity.OnCreate()");
					return;
				}

				LanguageListViewAdapter listAdapter = new LanguageListViewAdapter(this, Resource.Layout.sel_lang_list_item);

				_languageCodes.Add("en-us");
				listAdapter.Add(LanguageNamesLocalizer.GetLanguageNameLocalizedFromLanguageCode("en-us"));

				Embassy embassy = AppSelections.SelectedEmbassy;
				if (!embassy.IsEnglishOnly() && !string.IsNullOrEmpty(embassy.AltLanguageCode))
				{
					_languageCodes.Add(embassy.AltLanguageCode);
					listAdapter.Add(embassy.AltLanguageNameLocalized);
				}

				listView.Adapter = listAdapter;
				listView.ItemClick += new System.EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(listView_ItemClick);
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}

		private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			try
			{
				AppSelections.SelectedLanguageCode = _languageCodes[e.Position];

				CloseWithResult(Result.Ok);
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}

		public override void OnBackPressed()
		{
			if (_startedByController)
			{
				CloseWithResult(Result.Canceled);
			}
			else
			{
				base.OnBackPressed();
			}
		}

		private void CloseWithResult(Result resultCode)
		{
			if (_startedByController)
			{
				Controller.OnSelectLanguageFinished(this, resultCode);
			}
			else
			{
				SetResult(resultCode);
			}
			Finish();
		}

		/// <summary>
		/// Each row is the sel_lang_list_item TextView holding a language name.
		/// </summary>
		class LanguageListViewAdapter : ArrayAdapter<string>
		{
			public LanguageListViewAdapter(Context context, int textValueResourceId)
				: base(context, textValueResourceId)
			{
			}

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				try
				{
					View view = convertView;
					if (view == null)
					{
						LayoutInflater vi = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
						view = vi.Inflate(Resource.Layout.sel_lang_list_item, null);
					}

					((TextView)view).Text = GetItem(position);
					return view;
				}
				catch (Exception ex)
				{
					Logger.LogException(ex);
					return convertView;
				}
			}
		}
	}
}
