using Android.App;
using Android.OS;
using Android.Views;

using Brirorex.Mobile.Framework;

namespace BelmeVo
{
	/// <summary>
	/// Base of the two setup screens. Started by Controller (with the "StartedByController" extra)
	/// a screen hands its result to Controller through OnFinishedForController; started by
	/// Settings it returns its result with SetResult. Back cancels.
	/// </summary>
	public abstract class SetupStepActivity : Activity
	{
		protected bool _startedByController = false;

		protected abstract void OnFinishedForController(Result resultCode);

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// Required for using SettingsAccessor class
			SettingsAccessor.CurrentActivity = this;

			RequestWindowFeature(WindowFeatures.NoTitle);
			_startedByController = Intent.GetBooleanExtra("StartedByController", false);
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

		protected void CloseWithResult(Result resultCode)
		{
			if (_startedByController)
			{
				OnFinishedForController(resultCode);
			}
			else
			{
				SetResult(resultCode);
			}
			Finish();
		}
	}
}
