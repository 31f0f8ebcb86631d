using System;

namespace HtmlAgilityPack
{
	/// <summary>
	/// Values are powers of two so they can be combined, for example CData | Closed is 5.
	/// </summary>
	[Flags]
	public enum HtmlElementFlag
	{
		/// <summary>
		/// The element's text is CData.
		/// </summary>
		CData=1,

		/// <summary>
		/// The element is empty.
		/// </summary>
		Empty=2,

		/// <summary>
		/// The element is terminated.
		/// </summary>
		Closed=4,

		/// <summary>
		/// The node can have any number of same nodes as children.
		/// </summary>
		CanOverlap=8
	}
}
