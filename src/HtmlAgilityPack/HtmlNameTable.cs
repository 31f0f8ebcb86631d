/*
 * XmlNameTable that hands every call to a private System.Xml.NameTable, so equal names come back
 * as the same string instance. GetOrAdd returns the stored instance for a name, adding the name
 * first when the table does not yet hold it.
 */
using System.Xml.XPath;
using System.Xml;

namespace HtmlAgilityPack
{
        /// <summary>
        /// Implements System.Xml.XmlNameTable by delegating to a System.Xml.NameTable.
        /// </summary>
        internal class HtmlNameTable : XmlNameTable
        {
            private NameTable _nametable = new NameTable();

            public override string Add(string array)
            {
                return _nametable.Add(array);
            }

            public override string Add(char[] array, int offset, int length)
            {
                return _nametable.Add(array, offset, length);
            }

            public override string Get(string array)
            {
                return _nametable.Get(array);
            }

            public override string Get(char[] array, int offset, int length)
            {
                return _nametable.Get(array, offset, length);
            }

            internal string GetOrAdd(string array)
            {
                string s = Get(array);
                // Get returns null for a name not in the table, and that null is the signal to add
                // it.
                if (s == null)
                    return Add(array);
                return s;
            }
        }
}
