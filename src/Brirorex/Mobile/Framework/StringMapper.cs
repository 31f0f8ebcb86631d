/*
 * Key-value string store that holds the same data in two forms. The public Records list keeps
 * every Set call in order, and a dictionary is built from Records the first time any method needs
 * it. After that, only Set keeps the dictionary in step, so records added to the list directly
 * later are not seen by Get.
 */
using System.Collections.Generic;
using System.Web;
using System.Xml.Serialization;


using System.Xml.XPath;
using System.Net.Mail;

namespace Brirorex.Mobile.Framework
{
    public class StringMapper
    {
        /// <summary>
        /// Can be filled directly before the first Set, Get or GetDictionary call; duplicate keys
        /// are allowed, and the last one wins in the lookup table.
        /// </summary>
        public List<StringMapperRecord> Records = new List<StringMapperRecord>();

        /// <summary>
        /// Null until Initialize first runs.
        /// </summary>
        private Dictionary<string, string> _mapTable;

        /*******************************************/
        public StringMapper()
        {
        }

        /*******************************************/
        public void Set(string key, string value)
        {
            Initialize();

            Records.Add(new StringMapperRecord(key,value));
            // A repeated key adds another record but overwrites the dictionary entry: Set("a","1")
            // then Set("a","2") leaves two records, and Get("a") returns "2".
            _mapTable[key] = value;
        }

        /*******************************************/
        public string Get(string key)
        {
            Initialize();

            if (_mapTable.ContainsKey(key))
            {
                return _mapTable[key];
            }
            else
            {
                // A missing key gives an empty string, not null, so callers cannot tell a missing
                // key from a key set to "".
                return "";
            }
        }

        /*******************************************/
        public void Load(Dictionary<string,string> tableIn)
        {
            foreach (KeyValuePair<string,string> setting in tableIn)
            {
                this.Set(setting.Key, setting.Value);
            }
        }

        /*******************************************/
        public Dictionary<string, string> GetDictionary()
        {
            Initialize();
            // Returns the live table, so edits made through it change what Get returns but are
            // never added to Records.
            return _mapTable;
        }

        /*******************************************/
        private void Initialize()
        {
            // Already initialized?
            if (_mapTable != null)
            {
                return;
            }

            _mapTable = new Dictionary<string, string>();
            foreach (StringMapperRecord rec in Records)
            {
                // A later record with the same key overwrites an earlier one.
                _mapTable[rec.Key] = rec.Value;   
            }
        }
    }

    /*********************************************************/
    public class StringMapperRecord
    {
        public string Key;
        public string Value;

        /*******************************************/
        public StringMapperRecord()
        {
        }

        /*******************************************/
        public StringMapperRecord(string keyIn, string valueIn)
        {
            this.Key   = keyIn;
            this.Value = valueIn;
            
        }

    }

}
