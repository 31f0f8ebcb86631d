/*
 * Reads XML attributes without throwing, returning a fixed default when the attribute is missing
 * or the lookup fails.
 */
using System;
using System.Xml;

namespace QuavoDex
{
    public static class XmlExtensions
    {
        /// <summary>
        /// A missing attribute gives an empty string. An exception, such as the one from a node
        /// whose Attributes is null, is written to the console and also gives an empty string.
        /// </summary>
        public static string GetAttributeValueSafe(this XmlNode node, string name)
        {
            try
            {
                XmlAttribute attr = node.Attributes[name];
                if (attr != null)
                {
                    return attr.Value;
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Only a value equal to "true", ignoring case, gives true. Values such as "1" or "yes",
        /// and an empty or missing attribute, give false.
        /// </summary>
        public static bool GetAttributeValueSafeBoolean(this XmlNode node, string name)
        {
            try
            {
                XmlAttribute attr = node.Attributes[name];
                if (attr != null && !string.IsNullOrEmpty(attr.Value))
                {
                    return attr.Value.ToLower() == "true";
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }
    }
}
