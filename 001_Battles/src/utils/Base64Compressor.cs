using System;
using System.Security.Cryptography;
using System.Text;

namespace utils
{
	/// <summary>
	/// Save strings as Base64 of their UTF-8 text, and the MD5 hash sent in place of a password.
	/// </summary>
	public static class Base64Compressor
	{
		public static string Base64Encode(string plainText)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
		}

		public static string Base64Decode(string encodedData)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(encodedData));
		}

		public static string GetMd5Hash(string input)
		{
			byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash)
				sb.Append(b.ToString("x2"));
			return sb.ToString();
		}
	}
}
