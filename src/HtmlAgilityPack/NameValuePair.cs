/*
 * Internal holder of a name and a value. Only a constructor can set Name, while Value stays
 * writable, and the two-argument constructor sets Name through the one-argument one.
 */
using System.Xml.Serialization;
using System.Xml.XPath;


namespace HtmlAgilityPack
{
    internal class NameValuePair
    {
        #region Fields

        internal readonly string Name;
        internal string Value;

        #endregion

        #region Constructors

        internal NameValuePair(){}
        
        internal NameValuePair(string name)
            : this()
        {
            Name = name;
        }
        
        internal NameValuePair(string name, string value) : this(name)
        {
            Value = value;
        }

        #endregion
    }
}
