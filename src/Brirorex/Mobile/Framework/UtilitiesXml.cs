/*
 * Null-tolerant reads of XML attributes, plus removal of a CDATA wrapper from raw text.
 */
using System;

using System.Xml;

namespace Brirorex.Mobile.Framework
{
    public static class UtilitiesXml
    {
        public static String GetAttributeSafe(XmlNode xmlNode, string nameOfAttribute)
        {
            try
            {
                // A null node, a missing attribute collection or a missing attribute each throws
                // here, and the catch turns it into an empty string.
                return xmlNode.Attributes[nameOfAttribute].Value;
            }
            catch (Exception)
            {
                return "";
            }
        }
        public static Boolean HasAttribute(XmlNode xmlNode, string nameOfAttribute)
        {
            try
            {
                return (xmlNode.Attributes.GetNamedItem(nameOfAttribute) != null);
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Keeps the text between the first start marker and the last end marker and drops anything
        /// outside them: "x&lt;![CDATA[abc]]&gt;y" gives "abc". A null input is not caught and
        /// throws.
        /// </summary>
        public static string RemoveCData(string rawValueIn)
        {
            string startTag = "<![CDATA[";
            int startIndex = rawValueIn.IndexOf(startTag);

            if (startIndex < 0)
            {
                return rawValueIn;
            }

            int contentStartIndex = startIndex + startTag.Length;

            string textAfterStartTag = rawValueIn.Substring(contentStartIndex);

            int endIndex = textAfterStartTag.LastIndexOf("]]>");
            if (endIndex < 0)
            {
                return textAfterStartTag;
            }

            return textAfterStartTag.Substring(0, endIndex);
        }
    }
}
