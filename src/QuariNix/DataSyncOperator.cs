/*
 * Downloads all selected embassy pages and their images for offline use on a BackgroundWorker,
 * behind a horizontal progress dialog. DoDownloadData checks the network, builds the dialog and
 * starts the worker. The worker fetches the embassy logo, then each page, then each image queued
 * in DataSyncManager.ImagesToDownload, checking for cancellation before every item. The worker
 * posts progress changes to the activity's UI thread. On completion the cancel state is stored,
 * DataSyncManager.AfterDownloadComplete runs, and the UI thread dismisses the dialog and shows a
 * finished or cancelled alert. All state is static, so a second call overwrites the fields of the
 * first.
 */
using System;
using System.Text;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Graphics;
using System.ComponentModel;

using ZenleRen;

using QuavoDex;
using BelmeVo;


namespace QuariNix
{
	public static class DataSyncOperator
	{
		/// <summary>
		/// Activity of the latest call, used for resource strings and to post work to its UI
		/// thread.
		/// </summary>
		private static Activity _activity;
		private static ProgressDialog _progressDlg;

		private static BackgroundWorker _backWorker;
		/// <summary>
		/// Count of finished items in the current phase; StartProgress resets it when the image
		/// phase begins.
		/// </summary>
		private static int numDownloaded = 0;
		/// <summary>
		/// Carries e.Cancelled from the completion handler to the UI-thread callback.
		/// </summary>
		private static bool _downloadDataCancelled = false;




		/// <summary>
		/// Downloads the page/record info and images.
		/// </summary>
		public static void DoDownloadData(Activity activity)
		{
			try
			{
				_activity = activity;

				// Returns before any dialog or worker exists, so nothing needs cleaning up.
				if (!Reachability.IsDefaultNetworkAvailable())
				{
					string msg = _activity.GetString(Resource.String.NetworkIsNotAvailableMessage);

					MediaKit.MessageBox.ShowAlert(msg, _activity);
					return;
				}

				numDownloaded = 0;
				string title = _activity.GetString(Resource.String.INFO);
				string msg2 = _activity.GetString(Resource.String.DOWNLOADING_ALL_EMBASSY_PAGES);
				_progressDlg = new ProgressDialog(_activity);
				_progressDlg.SetMessage(msg2);
				_progressDlg.SetTitle(title);

				// Cancelling the dialog raises CancelEvent, which only requests cancellation; the
				// worker stops at its next per-item check.
				_progressDlg.SetCancelable(true);
				_progressDlg.CancelEvent += new EventHandler(Handle_progressDlgCancelEvent);


				_progressDlg.SetProgressStyle(ProgressDialogStyle.Horizontal);
				// First phase counts pages: with 12 pages the bar runs from 0 to 12.
				_progressDlg.Max = SelectedEmbassyPages.Pages.Count;
				_progressDlg.Show();

				_backWorker = new BackgroundWorker();
				_backWorker.WorkerSupportsCancellation = true;
				_backWorker.DoWork += new DoWorkEventHandler(Handle_backWorkerDoWork);
				_backWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Handle_backWorkerRunWorkerCompleted);
				_backWorker.RunWorkerAsync();
			}
			catch (Exception ex)
			{
				Brirorex.Mobile.Framework.Logger.LogException(ex);
			}
		}

		private static void Handle_progressDlgCancelEvent(object sender, EventArgs e)
		{
			_backWorker.CancelAsync();
		}

		/// <summary>
		/// Besides requesting worker cancellation, this also sets DataSyncManager.CancelDownload.
		/// </summary>
		static void Handle_activityPopupCancelClicked()
		{
			_backWorker.CancelAsync();
			DataSyncManager.CancelDownload = true;
		}

		static void Handle_backWorkerDoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				DataSyncManager.BeforeDownloadEmbassyContent();
				// The images for the embassy page header.
				QuavoDex.Embassy oneEmbassy = QuavoDex.AppSelections.SelectedEmbassy;
				if (oneEmbassy != null)
				{
					// The cache returns an already stored file without downloading it again; the
					// result is ignored.
					Brirorex.Mobile.Framework.DownloadedFilesCache.GetOrDownloadFile(oneEmbassy.FacebookLogoUrl);
				}

				// Download all the content of the pages and get the images needed.
				foreach (EmbassyPageRecord oneRec in SelectedEmbassyPages.Pages)
				{
					// Checked before each page, so a page already downloading finishes first;
					// e.Cancel makes completion report a cancelled run.
					if (_backWorker.CancellationPending)
					{
						e.Cancel = true;
						return;
					}

					DataSyncManager.DownloadPageContent(oneRec);
				
					// Incrementing progress bar while downloading content
					_activity.RunOnUiThread(UpdateProgress);
				}
				// Setting the progress bar max to # of images to download and show 0
				_activity.RunOnUiThread(StartProgress);

				// Download all the images.
				foreach (ImageToDownloadRec oneRec in DataSyncManager.ImagesToDownload)
				{
					if (_backWorker.CancellationPending)
					{
						e.Cancel = true;
						return;
					}

					oneRec.DownloadIt();


					// Incrementing progress bar while downloading images
					_activity.RunOnUiThread(UpdateProgress);
				}
			}
			catch (Exception ex)
			{
				Brirorex.Mobile.Framework.Logger.LogException(ex);
				// A failed run ends as a cancelled one, so completion does not report that all
				// pages were downloaded.
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Switches the bar to the image phase: with 40 queued images, max becomes 40 and progress
		/// 0. It is posted after every page update, so the UI queue runs it after them.
		/// </summary>
		private static void StartProgress()
		{
			numDownloaded = 0;
			if (_progressDlg != null)
			{
				_progressDlg.Max = DataSyncManager.ImagesToDownload.Count;
				_progressDlg.Progress = 0;
			}
		}

		/// <summary>
		/// Runs only on the UI thread, so increments never race each other.
		/// </summary>
		private static void UpdateProgress()
		{
			numDownloaded++;

			// Update the progress bar
			if (_progressDlg != null)
				_progressDlg.Progress = numDownloaded;
		}

		/// <summary>
		/// Only DownloadContentComplete, which touches the dialog and alerts, is posted to the UI
		/// thread; AfterDownloadComplete runs on the thread that raises this event.
		/// </summary>
		static void Handle_backWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				_downloadDataCancelled = e.Cancelled;
				DataSyncManager.AfterDownloadComplete();

				_activity.RunOnUiThread(DownloadContentComplete);
			}
			catch (Exception ex)
			{
				Brirorex.Mobile.Framework.Logger.LogException(ex);
			}
		}
		static void DownloadContentComplete()
		{
			try
			{
				if (_progressDlg != null)
					_progressDlg.Dismiss();
				// Cleared so any later progress callback skips the dismissed dialog.
				_progressDlg = null;
				// Worker exceptions also set e.Cancel, so a failed run shows the cancelled
				// message.
				if (_downloadDataCancelled)
				{
					string title = _activity.GetString(Resource.String.INFO);
					string msg = _activity.GetString(Resource.String.DOWNLOAD_WAS_CANCELLED);
					MediaKit.MessageBox.ShowAlert(title, msg, _activity);

					UsageTracking.AddUsage("CancelledDownloadOfflineContent");
				}
				else
				{
					UsageTracking.AddUsage("DownloadOfflineContent");
					string titleMsg = _activity.GetString(Resource.String.INFO);
					string msg = _activity.GetString(Resource.String.DOWNLOAD_OF_ALL_EMBASSY_PAGES_WAS_COMPLETED);

					MediaKit.MessageBox.ShowAlert(titleMsg, msg, _activity);
				}
			}
			catch (Exception ex)
			{
				Brirorex.Mobile.Framework.Logger.LogException(ex);
			}
		}
	}
}
