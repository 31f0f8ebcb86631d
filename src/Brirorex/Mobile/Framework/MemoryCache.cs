/*
 * Holds typed application settings stored through SettingsAccessor, and a timed cache kept in
 * memory. Settings getters return a default when no value is stored. MemoryCache keeps each
 * entry's value, insertion time and optional life span in three dictionaries keyed by name, and
 * GetValue drops any entry it finds expired. A System.Threading.Timer runs CleanUp periodically
 * while the cache holds entries and the set interval is above 100 ms. Add, Remove, CleanUp and the
 * timer code all lock on the cache instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Android.Graphics;

namespace Brirorex.Mobile.Framework
{
    public static class Settings
    {
        /// <summary>
        /// Cleanup period in milliseconds for the MemoryCache timer, 10000 unless another value is
        /// stored.
        /// </summary>
        public static int CacheCleanupInterval
        {
            get
            {
                return SettingsAccessor.GetValueInt("CacheCleanupInterval", 10000);
            }
            set
            {
                SettingsAccessor.SetValue("CacheCleanupInterval", value);
            }
        }

        public static int CachedDataLifeSpanInterval
        {
            get
            {
                return SettingsAccessor.GetValueInt("CachedDataLifeSpanInterval", 10000);
            }
            set
            {
                SettingsAccessor.SetValue("CachedDataLifeSpanInterval", value);
            }
        }

        /// <summary>
        /// Defaults to 60 minutes.
        /// </summary>
        public static int MinutesBetweenFeedDownloads
        {
            get
            {
                return SettingsAccessor.GetValueInt("MinutesBetweenFeedDownloads", 60);
            }
            set
            {
                SettingsAccessor.SetValue("MinutesBetweenFeedDownloads", value);
            }
        }

        /// <summary>
        /// When the stored value is -1 or nothing is stored, this falls back to
        /// MinutesBetweenFeedDownloads, which gives 60 minutes by default. Otherwise the stored
        /// number is read as ticks, the unit the setter writes.
        /// </summary>
        public static TimeSpan PersistentCacheDataLifeSpan
        {
            get 
            {
                long ticks = SettingsAccessor.GetValueIntLong("PersistantCacheDataLifeSpan", -1);
                if (ticks == -1)
                {
                    return new TimeSpan(0, 0, MinutesBetweenFeedDownloads, 0);
                }
                else
                {
                    return new TimeSpan(ticks);
                }
            }
            set
            {
                SettingsAccessor.SetValue("PersistantCacheDataLifeSpan", value.Ticks);
            }
        }

        public static bool PersistentCacheEnabled
        {
            get
            {
                return SettingsAccessor.GetValueBool("PersistantCacheEnabled", true);
            }
            set
            {
                SettingsAccessor.SetValue("PersistantCacheEnabled", value);
            }
        }

        public static string UserId
        {
            get
            {
                return SettingsAccessor.GetValueString("UserId", "");
            }
            set
            {
                SettingsAccessor.SetValue("UserId", value);
            }
        }


        public static string LastTrackDate
        {
            get
            {
                return SettingsAccessor.GetValueString("LastTrackDate", "");
            }
            set
            {
                SettingsAccessor.SetValue("LastTrackDate", value);
            }
        }


        public static string AppVersion
        {
            get
            {
    			// Reads the version name from the package manager of
    			// SettingsAccessor.CurrentActivity, so an activity must have registered itself
    			// first.
    			var	info = SettingsAccessor.CurrentActivity.PackageManager.GetPackageInfo(SettingsAccessor.CurrentActivity.PackageName, 0);
                return info.VersionName;
            }
            set
            {
                // the getter uses the package manager to get the official setting
                SettingsAccessor.SetValue("version", value);
            }
        }

    }

    /// <summary>
    /// Memory cache class.
    /// </summary>
    internal class MemoryCache
    {
        /// <summary>
        /// The three dictionaries share keys, and an entry without a _lifeSpans key never expires.
        /// </summary>
        Dictionary<string, object> _dataObjects = new Dictionary<string, object>();
        Dictionary<string, DateTime> _addedTimes = new Dictionary<string, DateTime>();
        Dictionary<string, TimeSpan> _lifeSpans = new Dictionary<string, TimeSpan>();

        /// <summary>
        /// Interval the running timer was last created or changed with, so SetupTimer calls Change
        /// only when the setting differs.
        /// </summary>
        int _lastTimerInterval = Settings.CacheCleanupInterval;
        
        Timer _timerCleanup;
        
        internal MemoryCache ()
        {
            SetupTimer();
        }

        /// <summary>
        /// Runs on a thread-pool thread each period. CleanUp has already set the timer again, so
        /// the second SetupTimer call leaves it as it is unless the count or the setting changed in
        /// between.
        /// </summary>
        void ThreadingTimerCallback (object state) 
        {
            CleanUp();

            SetupTimer();
        }

        private int Count
        { 
            get
            {
                int result;
                // Count is read inside SetupTimer's lock; C# locks are reentrant, so the same
                // thread takes this one again without blocking.
                lock (this)
                {
                    result = _dataObjects.Count; 
                }
                return result;
             }
        }

        private void SetupTimer()
        {
            // The timer thread and the adding thread both come here; the lock lets only one
            // of them create, change or dispose the timer at a time.
            lock (this)
            {
                int minInterval = 100;
                int cleanupInterval = Settings.CacheCleanupInterval;

                // With one entry and the default 10000 ms, the timer fires every 10 seconds. With
                // no entries, or an interval of 100 ms or less, any running timer is disposed.
                if (Count > 0 && Settings.CacheCleanupInterval >  minInterval)
                {
                    if (_timerCleanup == null)
                    {
                        _lastTimerInterval = cleanupInterval;

                        // Due time and period are both the cleanup interval, so the first run
                        // comes one interval after the first entry is added.
                        _timerCleanup = new Timer(ThreadingTimerCallback, 
                                                  null, 
                                                  cleanupInterval, 
                                                  cleanupInterval);
                    }
                    else
                    {
                        if (_lastTimerInterval != cleanupInterval)
                        {
                            _timerCleanup.Change(cleanupInterval, cleanupInterval);
                        
                            _lastTimerInterval = cleanupInterval;
                        }
                    }
                }
                else
                {
                    if (_timerCleanup != null)
                    {
                        _timerCleanup.Dispose();
                        _timerCleanup = null;
                    }
                }
            }
        }

        /// <summary>
        /// Add the specified name and data.
        /// </summary>
        /// <param name='name'>
        /// Name.
        /// </param>
        /// <param name='data'>
        /// Data.
        /// </param>
        public void Add(string name, object data)
        {
            // make sure we are not re-adding an object that already exists
            Remove(name);	
            
            // Without a _lifeSpans entry this item never expires; the timer still starts, because
            // the count is now above zero.
            lock (this)
            {
                _dataObjects.Add(name, data);

                _addedTimes.Add(name, DateTime.Now);
            }
            
            SetupTimer();
        }
        
        public void Add(string name, object data, TimeSpan lifeSpan)
        {
            // make sure we are not re-adding an object that already exists
            Remove(name);
            
            lock (this)
            {
                _dataObjects.Add(name, data);
                
                _addedTimes.Add(name, DateTime.Now);
                
                _lifeSpans.Add(name, lifeSpan);
            }
            
            SetupTimer();
        }
        
        public void Add(string name, object data, int lifeMilliseconds)
        {
            // 1500 gives a life span of 1.5 seconds.
            Add(name, data, new TimeSpan(0, 0, 0, 0, lifeMilliseconds));
        }
        
        public void Add(string name, object data, int lifeHours, int lifeMinutes, int lifeSeconds)
        {
            // (1, 30, 0) gives a life span of 90 minutes.
            Add(name, data, new TimeSpan(lifeHours, lifeMinutes, lifeSeconds));
        }
        
        /// <summary>
        /// An expired entry is removed on read and reported as null, the same result as a missing
        /// name, so a stored null value cannot be told apart from an absent one.
        /// </summary>
        public object GetValue(string name)
        {
            if (IsExpired(name))
            {
                // if expired remove the object from the cache
                Remove(name);
                
                return null;
            }
            else
            {
                return GetValueWork(name);
            }
        }
        
        private bool HasLifeSpan(string name)
        {
            return _lifeSpans.ContainsKey(name);
        }
        
        private object GetValueWork(string name)
        {
            if (_dataObjects.ContainsKey(name))
            {
                return _dataObjects[name];
            }
            else
            {
                return null;
            }
        }
        
        private bool IsExpired(string name)
        {
            lock (this)
            {
                if (HasLifeSpan(name))
                {
                    TimeSpan lifeSpan = _lifeSpans[name];

                    DateTime created = _addedTimes[name];
                    
                    TimeSpan span = DateTime.Now - created;
                    
                    // Strictly greater: with a 5-second life span, an entry read exactly 5 seconds
                    // after it was added is still valid.
                    return span > lifeSpan;
                }
                
                return false;
            }
        }
        
        /// <summary>
        /// Removing a name that is absent does nothing.
        /// </summary>
        private void Remove(string name)
        {
            lock (this)
            {
                if (_dataObjects.ContainsKey(name))
                {
                    _dataObjects.Remove(name);
                }
                if (_lifeSpans.ContainsKey(name))
                {
                    _lifeSpans.Remove(name);
                }
                if (_addedTimes.ContainsKey(name))
                {
                    _addedTimes.Remove(name);
                }
            }
        }
        
        /// <summary>
        /// Clean up this instance.
        /// </summary>
        public void CleanUp()
        {
            string [] keys;
            
            // make a copy of the keys so we can remove expired items without destroying the enumerator;
            // under the lock that Add and Remove take, so the count and the copy agree
            lock(this)
            {
                keys = new string[_dataObjects.Keys.Count];
                _dataObjects.Keys.CopyTo(keys, 0);    
            }
            
            // Each key is checked and removed under its own lock, so entries added after the copy
            // wait for the next run.
            foreach (string key in keys)
            {
                if (IsExpired (key))
                {
                    Remove(key);
                }
            }
            
            // Setting the timer again here stops it once cleanup has emptied the cache.
            SetupTimer();
        }
    }
}
