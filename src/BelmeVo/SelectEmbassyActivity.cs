/*
 * Setup step that lists the stored embassies. A tap saves the chosen embassy's ID in
 * AppSelections, resets the selected-embassy pages for it and closes with Ok.
 * OnFinishedForController passes the result on to Controller.OnSelectEmbassyFinished.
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
	/// Setup step 1: the embassy (country) list.
	/// </summary>
	[Activity(Label = "@string/USEmbassyMediaKit")]
	public class SelectEmbassyActivity : SetupStepActivity
	{
		/// <summary>
		/// The same list the adapter shows, so a click's Position indexes straight into it.
		/// </summary>
		private List<Embassy> _embassies;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.SelectEmbassy);

			try
			{
				// The step caption is set only when the setup controller started this activity;
				// otherwise the layout's own title stays.
				if (_startedByController)
				{
					FindViewById<TextView>(Resource.Id.selectEmbassyTitle).Text = GetString(Resource.String.Step_1_of_2) + ": " + GetString(Resource.String.SelectEmbassy);
				}

				_embassies = EmbassiesTable.GetEmbassies();
				EmbassyListViewAdapter listAdapter = new EmbassyListViewAdapter(this, Resource.Layout.embassies_list_item, _embassies, this);
				foreach (Embassy embassy in _embassies)
				{
					listAdapter.Add(embassy);
				}

				ListView listView = FindViewById<ListView>(Resource.Id.embassyListView);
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
			AppSelections.SelectedEmbassyId = _embassies[e.Position].ID;
			// Runs after the new ID is stored, so the pages are reset against the embassy just
			// chosen.
			SelectedEmbassyPages.OnNewEmbassySelected();

			CloseWithResult(Result.Ok);
		}

		protected override void OnFinishedForController(Result resultCode)
		{
			Controller.OnSelectEmbassyFinished(this, resultCode);
		}
	}
}
