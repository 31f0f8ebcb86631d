/*
 * Records app usage events and uploads them to a tracking web service. AddUsage and its
 * web-service variants build a semicolon-separated action string and hand it to a thread-pool
 * worker. That worker stamps the string with local time and adds it to a shared in-memory buffer.
 * When the buffer reaches MAX_USAGE_NUMBER records or a CloseApp action arrives, Write2File moves
 * the buffer into an append-only log file under CacheFolderPath. SendUsageTracking later reads
 * that file on a pool thread, sends its lines in batches of 50 and deletes the file once every
 * batch went through; _bufferLock guards usageBuffer, _fileLock guards the file, and Write2File
 * releases the first before taking the second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using BelmeVo.UsageTrackingWebService;
using System.IO;
using System.Web;

using Brirorex.Mobile.Framework;

namespace QuavoDex
{
    public class UsageTracking
    {
        /// <summary>
        /// Guards every read and swap of usageBuffer, which AddUsageWorker and Write2File reach
        /// from different pool threads.
        /// </summary>
        public static object _bufferLock = new object();
        /// <summary>
        /// Guards the log file across appends, reads and deletes; Monitor locks are reentrant, so
        /// SaveUsageTracking and ClearUsage can take it again while SendUsageTrackingSync already
        /// holds it.
        /// </summary>
        public static object _fileLock = new object();
        /// <summary>
        /// Buffer size at which AddUsageWorker flushes to the file; separate from the upload batch
        /// size of 50 used in SaveUsageTracking.
        /// </summary>
        private static int MAX_USAGE_NUMBER = 50;
        private static string fileName = "UsageLog.txt";

        #region Properties

        private static string _appName = string.Empty;
        public static string AppName
        {
            get
            {
                // An unset name is logged on every read but still returned, so uploads go out with
                // an empty app name rather than failing here.
                if (string.IsNullOrEmpty(_appName))
                {
                    Logger.WriteLine("Error: In UsageTracking; The AppName is not defined.");
                }
                return _appName;
            }
            set { _appName = value; }
        }

        public static string AppVersion
        {
            get { return Settings.AppVersion; }
        }

        public static string Platform
        {
            // Name and version are joined with no separator, so a name "X" with version "1.0"
            // gives "X1.0".
            get { return DeviceInfo.CurrentDeviceSystemName + DeviceInfo.CurrentDeviceSystemVersion; }
        }

        public static string DeviceId
        {
            // The raw identifier is not sent; the service gets the value getMd5Hash returns for
            // it.
            get { return Md5HashUtility.getMd5Hash(DeviceInfo.UniqueIdentifier); }
        }

        public static Guid EmbassyId
        {
            get
            {
                // The Guid constructor throws on a null or malformed id; either case is logged and
                // reported as Guid.Empty, so the upload still carries a value.
                try
                {
                    return new Guid(AppSelections.SelectedEmbassyId);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    return Guid.Empty;
                }
            }
        }

        public static string Password
        {
            get { return "YOUR_TRACKING_PASSWORD"; }
        }

        public static string CacheFolderPath
        {
            get
            {
                return Path.Combine(Brirorex.Mobile.Framework.Utilities.GetProgramAppDataFolder(), "UsageLogs");
            }
        }

        private static string FilePath
        {
            // Reading this property creates the cache folder if needed, through GetFolderPath.
            get { return Path.Combine(GetFolderPath(), UsageTracking.fileName); }
        }

        public static object FileLock
        {
            get { return _fileLock; }
        }

        #endregion

        #region Util Methods

        public static void AddUsage(string description)
        {
            // A null parameter array means only the embassy and language fields follow the
            // description.
            AddUsage(description, null);
        }

        public static void AddUsageBeforeWebServiceRequest(Guid requestId, string webServiceMethodName, params string[] webServiceCallParameters)
        {
            try
            {
                // Fields after the wsRequest description are UTC time, request id, method name,
                // then each call parameter; AddUsage places them after the embassy and language
                // ids.
                List<string> usageData = new List<string>();
                usageData.Add(DateTime.UtcNow.ToString());
                usageData.Add(requestId.ToString());
                // A null method name throws here; the catch below logs it and no usage is
                // recorded.
                usageData.Add(webServiceMethodName.ToString());

                if (webServiceCallParameters != null)
                {
                    foreach (string webServiceParameter in webServiceCallParameters)
                    {
                        usageData.Add(webServiceParameter);
                    }
                }

                AddUsage("wsRequest", usageData.ToArray());
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        public static void AddUsageAfterWebServiceRequest(Guid requestId)
        {
            try
            {
                // Repeats the requestId given to AddUsageBeforeWebServiceRequest, so request and
                // response lines share that id.
                AddUsage("wsResponse", new string[] { DateTime.UtcNow.ToString(), requestId.ToString() });
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        public static void AddUsage(string description, params string[] parameters)
        {
            try
            {
                // Builds description;embassyId;languageCode;param1;param2..., so "open" with
                // embassy "E", language "en" and parameters "a", "b" gives "open;E;en;a;b".
                StringBuilder usageAction = new StringBuilder(description);

                usageAction.Append(";" + AppSelections.SelectedEmbassyId);
                usageAction.Append(";" + AppSelections.SelectedLanguageCode);

                if (parameters != null)
                {
                    foreach (string s in parameters)
                    {
                        usageAction.Append(";");
                        usageAction.Append(s);
                    }
                }

                string actionDescription = usageAction.ToString();
                // Returns at once; buffering and any flush happen on a pool thread, so calls made
                // close together may reach the buffer in a different order.
                AddUsageWorkerAsync(actionDescription);
            }
            catch (Exception ex)
            {
                Logger.WriteLine("UsageTracking - AddUsage: {0}", ex.ToString());
            }
        }
        #endregion

        #region Private Methods

        private static void AddUsageWorkerAsync(string actionDescription)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(AddUsageThreadWorker), actionDescription);
        }

        private static void AddUsageThreadWorker(object state)
        {
            // Convert.ToString turns a null state into an empty string rather than null.
            string actionDescription = Convert.ToString(state);
            AddUsageWorker(actionDescription);
        }

        private static void AddUsageWorker(Object actionDescriptionRaw)
        {
            try
            {
                string actionDescription = (string)actionDescriptionRaw;
                Logger.WriteLine("Adding Usage = " + actionDescription);

                UsageRecordLocal usageRecord = new UsageRecordLocal();
                // Local time of buffering, not of the AddUsage call; Write2File writes it after
                // the '@'.
                usageRecord.Timestamp = DateTime.Now;
                usageRecord.Action = actionDescription;

                int bufferSize = 0;

                lock (_bufferLock)
                {
                    // Write2File always replaces the list with a new one, so it is only null
                    // before the first record.
                    if (usageBuffer == null)
                    {
                        usageBuffer = new List<UsageRecordLocal>();
                    }
                    usageBuffer.Add(usageRecord);
                    // The count is copied inside the lock so the flush check below does not read
                    // the list unguarded.
                    bufferSize = usageBuffer.Count;
                }

                // Flushes once 50 or more records are buffered, or when the first ';' field equals
                // the CloseApp action. If another thread flushed first, Write2File takes the
                // fresh, possibly empty, list.
                if (bufferSize >= MAX_USAGE_NUMBER || usageRecord.Action.Split(';')[0] == UsageTrackingActions.CloseApp)
                    Write2File();
            }
            catch (Exception ex)
            {
                Logger.WriteLine("UsageTracking - AddUsageWorker: {0}", ex.ToString());
            }
        }

        private static void ClearUsage()
        {
            try
            {
                // Only the file was sent; records still in the buffer stay for the next upload.
                lock (_fileLock)
                {
                    // File.Delete does not throw when the file is already gone, and GetFolderPath
                    // has created the folder.
                    File.Delete(FilePath);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLine("UsageTracking - ClearUsage: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Records waiting for Write2File; null until the first AddUsageWorker call.
        /// </summary>
        private static List<UsageRecordLocal> usageBuffer;

        private static void Write2File()
        {
            try
            {
                Logger.WriteLineDebugging("UsageTracking.Write2File()");

                List<UsageRecordLocal> bufferTemp = null;

                lock (_bufferLock)
                {
                    // Swapping the list under _bufferLock lets new records go into a fresh list
                    // while this thread writes the old one without holding the buffer lock.
                    bufferTemp = usageBuffer;
                    usageBuffer = new List<UsageRecordLocal>();
                }

                lock (_fileLock)
                {
                    // AppendText creates the file if it does not exist, so the first flush after
                    // an upload starts a new file.
                    using (StreamWriter fileWriter = File.AppendText(FilePath))
                    {
                        foreach (UsageRecordLocal usage in bufferTemp)
                        {
                            // One record per line as "action@timestamp"; a line break in the
                            // action becomes a space, so it cannot split the record.
                            fileWriter.Write(usage.Action.Replace('\r', ' ').Replace('\n', ' ') + "@" + usage.Timestamp + '\n');
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLine("UsageTracking - Write2File: {0}", ex.ToString());
            }
        }

        public static void SendUsageTracking()
        {
            // Returns at once; the time and network check and any upload run on a pool thread.
            ThreadPool.QueueUserWorkItem(new WaitCallback(SendUsageTrackingThreadWorker));
        }

        private static void SendUsageTrackingThreadWorker(object state)
        {
            SendUsageTrackingSync();
        }

        private static void SendUsageTrackingSync()
        {
            try
            {
                Logger.WriteLineDebugging("UsageTracking.SendUsageTrackingSync()");

                // With no saved date the current time is stored, so the first check finds a
                // difference near zero and sends nothing for ten minutes.
                if (Settings.LastTrackDate == string.Empty)
                    Settings.LastTrackDate = DateTime.Now.ToString();

                DateTime lastTrackDate = Utilities.ConvertSafeDate(Settings.LastTrackDate);

                DateTime currentDate = DateTime.Now;

                // check date / network
                TimeSpan difference = currentDate.Subtract(lastTrackDate);
                // Uploads at most once per ten minutes of local clock and only with a network;
                // LastTrackDate moves only on success, so a failed upload is tried again on a
                // later call.
                if (difference.TotalMinutes >= 10 && ZenleRen.Reachability.IsDefaultNetworkAvailable())
                {
                    // The file lock is held from the read to the delete, so records written
                    // meanwhile wait and are not deleted unsent.
                    lock (_fileLock)
                    {
                        bool result = SaveUsageTracking();
                        if (result)
                        {
                            // Runs only after every batch was sent.
                            ClearUsage();
                            // currentDate is the time measured before the upload, not when it
                            // ended.
                            Settings.LastTrackDate = currentDate.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLine("UsageTracking - SendUsageTracking: {0}", ex.ToString());
            }

        }

        private static string GetFolderPath()
        {
            // Creating the folder here lets File.AppendText and the reads find a valid path.
            if (!System.IO.Directory.Exists(UsageTracking.CacheFolderPath))
                System.IO.Directory.CreateDirectory(UsageTracking.CacheFolderPath);

            return UsageTracking.CacheFolderPath;
        }

        private static bool SaveUsageTracking()
        {
            try
            {
                // One client serves every batch of this upload.
                tracking wsClient = new tracking();

                // Read the usage.
                if (System.IO.File.Exists(FilePath))
                {
                    Logger.WriteLine("UsageTracking.SaveUsageTracking() - Started");
                    string[] actions = null;
                    
                    lock (_fileLock)
                    {
                        // The caller holds this lock until ClearUsage, so no record is
                        // appended between this read and the delete.
                        actions = System.IO.File.ReadAllLines(FilePath);
                    }

                    List<UsageRecord> usageRecords = new List<UsageRecord>();
                    foreach (var action in actions)
                    {
                        // The timestamp follows the last '@', since the action may hold '@'; a
                        // line with no '@' is not a record and is passed over.
                        int at = action.LastIndexOf('@');
                        if (at < 0)
                            continue;
                        UsageRecord record = new UsageRecord();
                        // For "open;E;en@<time>" the action is "open;E;en" and the text after the
                        // last '@' is parsed as the timestamp.
                        record.action = action.Substring(0, at);

                        DateTime timeStamp = Utilities.ConvertSafeDate(action.Substring(at + 1));
                        record.timeStamp = timeStamp;

                        usageRecords.Add(record);

                        // Sends each full group of 50 and starts a new list; with 120 lines, two
                        // batches of 50 go here and the last 20 in the call below. An exception in
                        // any batch skips the rest and returns false, so the file is kept.
                        if (usageRecords.Count == 50)
                        {
                            UsageRecord[] ur = usageRecords.ToArray();
                            wsClient.saveTracking(AppName,Platform, AppVersion, DeviceId, EmbassyId, ur, Password);
                            usageRecords = new List<UsageRecord>();
                        }
                    }

                    if (usageRecords.Count > 0)
                    {
                        UsageRecord[] ur = usageRecords.ToArray();
                        wsClient.saveTracking(AppName, Platform, AppVersion, DeviceId, EmbassyId, ur, Password);
                    }

                    Logger.WriteLine("UsageTracking.SaveUsageTracking() - Finished");
                }

                // Reached both after sending and when no file existed, so in either case the
                // caller runs ClearUsage and updates LastTrackDate.
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteLine("EXCEPTION: UsageTracking.SaveUsageTracking: {0}", ex.ToString());
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Buffered form of one usage record, holding the full action string and its local
        /// timestamp until Write2File writes them out.
        /// </summary>
        [Serializable]
        public class UsageRecordLocal
        {
            private DateTime timestamp;
            private string action;

            public UsageRecordLocal()
            {
                // Defaults keep Action non-null for a record whose Action is never set, so the
                // Replace calls in Write2File do not fail on it.
                timestamp = DateTime.MinValue;
                action = string.Empty;
            }

            public DateTime Timestamp
            {
                get { return timestamp; }
                set { timestamp = value; }
            }

            public string Action
            {
                get { return action; }
                set { action = value; }
            }
        }

    }
}
