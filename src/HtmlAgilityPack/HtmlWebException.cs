/*
 * Exception type that carries only a message, with no inner exception.
 */
using System;

namespace HtmlAgilityPack
{
	public class HtmlWebException : Exception
	{
		public HtmlWebException(string message)
			: base(message)
		{
		}
	}
}
