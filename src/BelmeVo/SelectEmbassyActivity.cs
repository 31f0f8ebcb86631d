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
	/// Setup step 1: the embassy (country) list. Started by Controller (with the
	/// "StartedByController" extra) it hands its result to Controller; started by Settings it
	/// returns its result with SetResult.
	/// </summary>
	[Activity(Label = "@string/USEmbassyMediaKit")]
	public class SelectEmbassyActivity : Activity
	{
		private EmbassyListViewAdapter _listAdapter;
		private List<Embassy> _embassies;
		private bool _startedByController = false;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// Required for using SettingsAccessor class
			SettingsAccessor.CurrentActivity = this;

			RequestWindowFeature(WindowFeatures.NoTitle);
			SetContentView(Resource.Layout.SelectEmbassy);

			try
			{
				_startedByController = Intent.GetBooleanExtra("StartedByController", false);

				if (_startedByController)
				{
					TextView titleView = FindViewById<TextView>(Resource.Id.selectEmbassyTitle);
					if (titleView != null)
					{
						titleView.Text = GetString(Resource.String.Step_1_of_2) + ": " + GetString(Resource.String.SelectEmbassy);
					}
				}

				ListView listView = FindViewById<ListView>(Resource.Id.embassyListView);
				if (listView == null)
				{
					Logger.WriteLine("ERROR - The ListView was not found in SelectEmbassyActivity.OnCreate()");
					return;
				}

				_embassies = EmbassiesTable.GetEmbassies();
				_listAdapter = new EmbassyListViewAdapter(this, Resource.Layout.embassies_list_item, _embassies, this);
				foreach (Embassy embassy in _embassies)
				{
					_listAdapter.Add(embassy);
				}

				listView.Adapter = _listAdapter;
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
				AppSelections.SelectedEmbassyId = _embassies[e.Position].ID;
				SelectedEmbassyPages.OnNewEmbassySelected();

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
				Controller.OnSelectEmbassyFinished(this, resultCode);
			}
			else
			{
				SetResult(resultCode);
			}
			Finish();
		}
	}
}
