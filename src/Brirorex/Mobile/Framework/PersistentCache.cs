/*
 * Stores objects on disk as XML, one file per key, in a Cache folder under the app data folder;
 * each file is named by an MD5 hash of its key. A write serializes the value to XML, then wraps
 * that XML with the value's type, the key, the creation time, the life span in ticks and a
 * never-expire flag in a CacheRecordInternal. That record is serialized to the file, and a read
 * reverses both steps to rebuild a CacheRecord. Adding a key first deletes its old file. Reads
 * return null while Settings.PersistentCacheEnabled is off, but writes and removals go ahead
 * regardless.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Brirorex.Mobile.Framework
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class PersistentCache
    {
        /// <summary>
        /// Every cache file ends in this extension after its hashed name.
        /// </summary>
        private string m_CacheFileExtension = ".PersistantCache";

        //---------------------------------------------------------------------------------------------------------------------
        public PersistentCache()
        {

        }

        //---------------------------------------------------------------------------------------------------------------------
        public void Add(string name, object data)
        {
            // Because the old file is deleted first, a failed write leaves no entry rather than
            // the old value.
            Remove(name);
            DoAddObjectWork(new CacheRecord(name, data));
        }

        //---------------------------------------------------------------------------------------------------------------------
        public void Add(string name, object data, TimeSpan lifeSpan)
        {
            Remove(name);
            DoAddObjectWork(new CacheRecord(name, data, lifeSpan));
        }

        //---------------------------------------------------------------------------------------------------------------------
        public void Add(string name, object data, int lifeMilliseconds)
        {
            // For example, 90000 milliseconds gives a life span of 1 minute 30 seconds.
            Add(name, data, new TimeSpan(0, 0, 0, 0, lifeMilliseconds));
        }

        //---------------------------------------------------------------------------------------------------------------------
        public void Add(string name, object data, int lifeHours, int lifeMinutes, int lifeSeconds)
        {
            // For example, (1, 30, 0) gives a life span of 90 minutes.
            Add(name, data, new TimeSpan(lifeHours, lifeMinutes, lifeSeconds));
        }

        //---------------------------------------------------------------------------------------------------------------------
        private string BuildFilePath(string name)
        {
            // The filename is an md5 hash of the name, which keeps it short.
            string progDataFolder = BuildCacheFolderPath();
            // The same key always maps to the same file, so Add replaces that entry and Remove
            // deletes exactly that entry.
            string fileName = Md5HashUtility.getMd5Hash(name) + m_CacheFileExtension;
            return Path.Combine(progDataFolder, fileName);
        }

        //---------------------------------------------------------------------------------------------------------------------
        private string BuildCacheFolderPath()
        {
            // All entries share the Cache subfolder, which DoAddObjectWork creates on its first
            // write.
            string filePathBase = Utilities.GetProgramAppDataFolder();
            return Path.Combine(filePathBase, "Cache");
        }

        //---------------------------------------------------------------------------------------------------------------------
        public object GetValueIfNotExpired(string nameIn)
        {
            // With caching disabled, every key reads as a miss.
            if (!Settings.PersistentCacheEnabled)
                return null;

            try
            {
	            CacheRecord cachedData = GetValueRaw(nameIn);
	            if (cachedData == null)
	            {
	                return null;
	            }
	
	            if (cachedData.IsExpired)
	            {
		            // if it's expired: clear it out. 
		            Remove(cachedData.Key);		// since it's expired, just remove it from the cache.
		            // Deleting the expired file means a later GetValueRaw on this key also returns
		            // null.
		            return null;
	            }
	
	            return cachedData.Value;
            }
            catch(Exception ex)
            {
                Logger.LogException(ex);
                return null;
            }
        }

        //---------------------------------------------------------------------------------------------------------------------
        public CacheRecord GetValueRaw(string nameIn)
        {
            if (!Settings.PersistentCacheEnabled)
                return null;

            try
            {
                string filePathIn = BuildFilePath(nameIn);
                // A missing file counts as a miss, not an error.
                if (File.Exists(filePathIn))
                {
                    CacheRecordInternal fileData = new CacheRecordInternal();
                    try
                    {
                        using (TextReader textReader = new StreamReader(filePathIn, Encoding.UTF8))
                        {
                            // The outer record is read first, and a corrupt or unreadable file
                            // counts as a miss.
                            XmlSerializer xml = new XmlSerializer(fileData.GetType());
                            fileData = (CacheRecordInternal)xml.Deserialize(textReader);
                        }
                    }
                    catch (Exception)
                    {
                        return null;
                    }

                    if (fileData != null)
                    {
                        // The inner XML is read back with the type recorded at write time. If that
                        // value fails to deserialize, the whole read returns null.
                        object dataAsObject = GetObjectFromXml(fileData.Value, fileData.GetDataValueType());
                        if (dataAsObject == null)
                        {
                            return null;
                        }

                        return new CacheRecord(fileData.Key, dataAsObject, fileData.Created, fileData.Life, fileData.NeverExpire);
                    }

                    return null;
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        //---------------------------------------------------------------------------------------------------------------------
        public CacheRecord GetValueRaw(string nameIn, Type valueType_In)
        {
            if (!Settings.PersistentCacheEnabled)
                return null;

            try
            {
                string filePathIn = BuildFilePath(nameIn);
                if (File.Exists(filePathIn))
                {
                    CacheRecordInternal fileData = new CacheRecordInternal();
                    try
                    {
                        using (TextReader textReader = new StreamReader(filePathIn, Encoding.UTF8))
                        {
                            XmlSerializer xml = new XmlSerializer(fileData.GetType());
                            fileData = (CacheRecordInternal)xml.Deserialize(textReader);
                        }
                    }
                    catch (Exception)
                    {
                        return null;
                    }

                    if (fileData != null)
                    {
                        // This overload uses the caller's type instead of the stored one. Unlike
                        // the other overload, a failed inner read still returns a record, with a
                        // null Value.
                        object dataAsObject = GetObjectFromXml(fileData.Value, valueType_In);

                        return new CacheRecord(fileData.Key, dataAsObject, fileData.Created, fileData.Life, fileData.NeverExpire);
                    }

                    return null;
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }


        //---------------------------------------------------------------------------------------------------------------------
        public void Remove(string nameIn)
        {
            try
            {
                string filePath = BuildFilePath(nameIn);
                // A missing file is a no-op, and any error while deleting is ignored.
                if (File.Exists(filePath))
                {
	                File.Delete(filePath);
                }
            }
            catch (Exception)
            {

            }
        }

        //---------------------------------------------------------------------------------------------------------------------
        private void DoAddObjectWork(CacheRecord cachedDataIn)
        {
            // A null record writes nothing.
            if (cachedDataIn == null)
            {
                return;
            }

            // Serialize the data to XML
            string xmlObjectData = GetXmlForObject(cachedDataIn.Value);

            // Create a record that has the serialized xml object and the expiration as well
            CacheRecordInternal fileData = new CacheRecordInternal(cachedDataIn.Key, xmlObjectData, cachedDataIn.Created, cachedDataIn.Life.Ticks, cachedDataIn.NeverExpire, cachedDataIn.Value.GetType());

            // Save the lifetime XML Object to a file.
            string filePath = BuildFilePath(cachedDataIn.Key);
            try
            {
                // Create the Cache folder, if it doesn't exist yet.
                string progDataFolder = BuildCacheFolderPath();
                // The folder is created on the first write.
                if (!Directory.Exists(progDataFolder))
                {
                    Directory.CreateDirectory(progDataFolder);
                }

                // Passing append as false overwrites any file already stored under the same hashed
                // name.
                using (TextWriter textWriter = new StreamWriter(filePath, false, Encoding.UTF8))
                {
                    XmlSerializer ser = new XmlSerializer(fileData.GetType());
                    ser.Serialize(textWriter, fileData);
                }
            }
            catch (Exception ex)
            {
                // This should still work without being cached..but let's make sure the file is removed so we don't load partial files
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                Logger.LogException(ex);
            }
        }

        //---------------------------------------------------------------------------------------------------------------------
        private string GetXmlForObject(object dataIn)
        {
            // XmlSerializer needs a public type with a public parameterless constructor. A
            // serialization failure is logged, and the method returns whatever text the builder
            // holds at that point.
            StringBuilder sb = new StringBuilder();
            try
            {
                using (TextWriter textWriter = new StringWriter(sb))
                {
                    XmlSerializer ser = new XmlSerializer(dataIn.GetType());
                    ser.Serialize(textWriter, dataIn);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            return sb.ToString();
        }

        //---------------------------------------------------------------------------------------------------------------------
        private object GetObjectFromXml(string xmlSerializedObject, Type objectType)
        {
            // result stays null if deserialization throws, so callers get null for unreadable XML,
            // including an empty string.
            object result = null;

            try
            {
                using (var textReader = new StringReader(xmlSerializedObject))
                {
                    using (XmlReader reader = XmlReader.Create(textReader))
                    {
                        XmlSerializer ser = new XmlSerializer(objectType);
                        result = ser.Deserialize(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            return result;
        }

    } // end class PersistentCache
} // end namespace
