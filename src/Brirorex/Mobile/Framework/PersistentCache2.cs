/*
 * Stores named objects on disk, one file per name, in a "Cache" folder under the program's app
 * data folder. Each file is named by the MD5 hash of the name plus an extension and holds a
 * CacheRecord serialized with BinaryFormatter, so every stored value must be serializable. Every
 * Add deletes the old file and then writes the new record. Reads return null when
 * Settings.PersistentCacheEnabled is off, the file is missing or deserialization fails.
 * GetValueIfNotExpired deletes an expired file and returns null; GetValueEvenIfExpired ignores
 * expiry.
 */
using System;

using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Brirorex.Mobile.Framework
{
    public class PersistentCache2
    {
        string m_CacheFileExtension = ".PersistantCache";

        public PersistentCache2()
        {
        }

        /// <summary>
        /// Remove must come first because DoAddObjectWork opens the file with OpenOrCreate, which
        /// does not truncate. Without it, a shorter record would leave bytes from the old one at
        /// the end of the file.
        /// </summary>
        public void Add(string name, object data)
        {
            Remove(name);
            DoAddObjectWork(new CacheRecord(name, data));
        }

        /// <summary>
        /// Uses Settings.PersistentCacheDataLifeSpan as the life span, so the entry can later be
        /// seen as expired by GetValueIfNotExpired.
        /// </summary>
        public void AddSoExpires(string name, object data)
        {
            Remove(name);
            DoAddObjectWork(new CacheRecord(name, data, Settings.PersistentCacheDataLifeSpan));
        }

        public void Add(string name, object data, System.TimeSpan lifeSpan)
        {
            Remove(name);
            DoAddObjectWork(new CacheRecord(name, data, lifeSpan));
        }

        /// <summary>
        /// For example, 1500 becomes a TimeSpan of 1.5 seconds.
        /// </summary>
        public void Add(string name, object data, int lifeMilliseconds)
        {
            this.Add(name, data, new TimeSpan(0, 0, 0, 0, lifeMilliseconds));
        }

        /// <summary>
        /// For example, (1, 30, 0) becomes a life span of 90 minutes.
        /// </summary>
        public void Add(string name, object data, int lifeHours, int lifeMinutes, int lifeSeconds)
        {
            this.Add(name, data, new TimeSpan(lifeHours, lifeMinutes, lifeSeconds));
        }

        /// <summary>
        /// The name is hashed, so separators in it, as in "CategoriesForEmbassy/id", never create
        /// subfolders. Equal names always map to the same file.
        /// </summary>
        string BuildFilePath(string name)
        {
            string folder = BuildCacheFolderPath();
            string fileName = Md5HashUtility.getMd5Hash(name) + m_CacheFileExtension;
            return Path.Combine(folder, fileName);
        }

        string BuildCacheFolderPath()
        {
            string parentFolder = Utilities.GetProgramAppDataFolder();
            return Path.Combine(parentFolder, "Cache");
        }

        /// <summary>
        /// Also returns true when the entry is missing or unreadable or the cache is disabled. When
        /// the entry has expired, its file is deleted as a side effect.
        /// </summary>
        public bool IsDataExpired(string nameId)
        {
            return (this.GetValueIfNotExpired(nameId) == null);
        }

        /// <summary>
        /// Handles Deleting File Properly if it has expired.
        /// </summary>
        public object GetValueIfNotExpired(string nameIn)
        {
            if (!Settings.PersistentCacheEnabled)
            {
                return null;
            }

            try
            {
                CacheRecord cachedData = GetValueRaw(nameIn);

                if (cachedData == null)
                {
                    return null;
                }
                if (cachedData.IsExpired)
                {
                    // Deletes the file by the key stored in the record, which is the name it was
                    // written under.
                    Remove(cachedData.Key);
                    return null;
                }

                return cachedData.Value;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public object GetValueEvenIfExpired(string nameIn)
        {
            if (!Settings.PersistentCacheEnabled)
            {
                // With the cache disabled, this read also deletes any file left for the name.
                Remove(nameIn);
                return null;
            }

            try
            {
                CacheRecord cachedData = GetValueRaw(nameIn);

                if (cachedData == null)
                {
                    return null;
                }

                return cachedData.Value;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// An unreadable or corrupt file gives null without logging; only errors outside the
        /// deserialization, such as building the path, are logged.
        /// </summary>
        public CacheRecord GetValueRaw(string nameIn)
        {
            if (!Settings.PersistentCacheEnabled)
            {
                return null;
            }

            try
            {
                string fileName = BuildFilePath(nameIn);

                if (System.IO.File.Exists(fileName))
                {
                    try
                    {
                        using (Stream stream = new FileStream(fileName, FileMode.Open))
                        {
                            IFormatter formatter = new BinaryFormatter();
                            Object obj = formatter.Deserialize(stream);
                            stream.Close();

                            return (CacheRecord)obj;
                        }
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }

                return null;
            }
            catch (System.Exception exc)
            {
                Logger.LogException(exc);

                return null;
            }
        }

        /// <summary>
        /// The type argument is not used. This overload differs from the one above only in logging
        /// deserialization errors.
        /// </summary>
        public CacheRecord GetValueRaw(string nameIn, System.Type valueType_In)
        {
            if (!Settings.PersistentCacheEnabled)
            {
                return null;
            }

            try
            {
                string fileName = BuildFilePath(nameIn);

                if (System.IO.File.Exists(fileName))
                {
                    try
                    {
                        using (Stream stream = new FileStream(fileName, FileMode.Open))
                        {
                            IFormatter formatter = new BinaryFormatter();
                            Object obj = formatter.Deserialize(stream);
                            stream.Close();

                            return (CacheRecord)obj;
                        }
                    }
                    catch (Exception exc)
                    {
                        Logger.LogException(exc);
                        return null;
                    }
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Any error while deleting is ignored, so callers cannot tell whether the file is gone.
        /// </summary>
        public void Remove(string nameIn)
        {
            try
            {
                string fileName = BuildFilePath(nameIn);
                if (System.IO.File.Exists(fileName))
                {
                    System.IO.File.Delete(fileName);
                }
            }
            catch (Exception)
            {
            }
        } 

        /// <summary>
        /// Creates the cache folder on first use. If writing fails, the partial file is deleted so
        /// a later read does not find a half-written record, and the error is logged.
        /// </summary>
        void DoAddObjectWork(CacheRecord cachedDataIn)
        {
            if (cachedDataIn == null)
            {
                return;
            }

            string outputFilePath = BuildFilePath(cachedDataIn.Key);
            try
            {
                string cacheFolder = BuildCacheFolderPath();
                if (!System.IO.Directory.Exists(cacheFolder))
                {
                    System.IO.Directory.CreateDirectory(cacheFolder);
                }

                using (Stream stream = new FileStream(outputFilePath, FileMode.OpenOrCreate))
                {
                    IFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(stream, cachedDataIn);
                    stream.Close();
                }
            }
            catch (Exception exc)
            {
                if (System.IO.File.Exists(outputFilePath))
                {
                    System.IO.File.Delete(outputFilePath);
                }

                Logger.LogException(exc);
            }

        }

    }
}
