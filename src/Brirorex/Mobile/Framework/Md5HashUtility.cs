using System;
using System.Text;
using System.Security.Cryptography;

namespace Brirorex.Mobile.Framework
{
	/// <summary>
	/// Provides a static hashing utility.
	/// </summary>
	public class Md5HashUtility
	{
		/// <summary>
		/// Gets hash of input string.
		/// </summary>
		/// <returns>The md5 hash.</returns>
		/// <param name="input">Input.</param>
		public static String getMd5Hash(String input) {
			// Create a new instance of the MD5 object.
			MD5 md5Hasher = MD5.Create();

			// Convert the input string to a byte array and compute the hash.
			byte[] data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(input));

			// Create a new Stringbuilder to collect the bytes
			// and create a string.
			StringBuilder sBuilder = new StringBuilder();

			// Loop through each byte of the hashed data 
			// and format each one as a hexadecimal string.
			for (int i = 0; i < data.Length; i++) {
				// "x2" writes each byte as two lowercase hex digits and keeps the leading zero, so
				// 10 becomes "0a" rather than "a". The 16-byte MD5 digest therefore always yields
				// exactly 32 characters, which keeps results comparable as plain strings.
				sBuilder.Append(data[i].ToString("x2"));
			}

			// Return the hexadecimal string.
			return sBuilder.ToString();
		}
	}
}
