using System.Xml.XPath;

namespace HtmlAgilityPack
{
	/// <summary>
	/// Represents the type of a node.
	/// </summary>
	public enum HtmlNodeType
	{
		/// <summary>
		/// Document node.
		/// </summary>
		Document,
		/// <summary>
		/// Element node.
		/// </summary>
		Element,
		/// <summary>
		/// Comment node.
		/// </summary>
		Comment,
		/// <summary>
		/// Text node.
		/// </summary>
		Text
	}
}
