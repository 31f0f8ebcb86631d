/*
 * File helpers that copy a file over any existing target, clearing the target's read-only flag
 * first.
 */
using System.ComponentModel;
using System.IO;
using System.Xml.XPath;

namespace HtmlAgilityPack
{
	/// <summary>
	/// I/O Library
	/// </summary>
	internal struct IOLibrary
	{
		internal static void CopyAlways(string source, string target)
		{
			if (!File.Exists(source))
			{
				return;
			}

			// Creates any missing folders on the target path. A target with no folder part throws
			// here.
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			MakeWritable(target);
			File.Copy(source, target, true);
		}

		internal static void MakeWritable(string path)
		{
			if (!File.Exists(path))
			{
				return;
			}

			// Clears only the ReadOnly bit and keeps the file's other attributes.
			File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
		}
	}
}
