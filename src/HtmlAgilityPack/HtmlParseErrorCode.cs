namespace HtmlAgilityPack
{
	/// <summary>
	/// Represents known and unknown parsing errors.
	/// </summary>
	public enum HtmlParseErrorCode
	{
		/// <summary>
		/// The name of an end tag is different from the begin tag name.
		/// </summary>
		TagNotClosed,

		/// <summary>
		/// An open tag is missing.
		/// </summary>
		TagNotOpened,

		/// <summary>
		/// The charset exposed in html meta conflicts with the charset exposed by http headers.
		/// </summary>
		CharsetMismatch,

		/// <summary>
		/// An end tag was not required, but found.
		/// </summary>
		EndTagNotRequired,

		/// <summary>
		/// The end tag is forbidden at this position.
		/// </summary>
		EndTagInvalidHere
	}
}
