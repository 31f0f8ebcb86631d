using System.Xml.XPath;

namespace HtmlAgilityPack
{
	/// <summary>
	/// Represents the type of document detected.
	/// </summary>
	public enum MixedCodeDocumentFragmentType
	{
        /// <summary>
        /// A code block.
        /// </summary>
		Code,
        /// <summary>
        /// text outside a code block.
        /// </summary>
		Text
	}

	/// <summary>
	/// Represents an attribute value quote character.
	/// </summary>
	public enum AttributeValueQuote
	{
        /// <summary>
        /// Use single quotes for attribute value.
        /// </summary>
        SingleQuote,
		/// <summary>
		/// Use double quotes for attribute value.
		/// </summary>
		DoubleQuote
	}
}
