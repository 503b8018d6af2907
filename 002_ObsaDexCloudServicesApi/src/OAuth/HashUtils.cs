/*
 * Hashes a string with SHA-512 over its UTF-16 little-endian bytes and returns uppercase hex pairs
 * joined by hyphens, as in "AB-CD-...".
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace ObsaDex.CloudServices.Api.OAuth
{
	static class HashUtils
	{
		public static string HashStringWithSHA512(string str)
		{
			using (var s = new SHA512Managed())
			{
				var bytes = Encoding.Unicode.GetBytes(str);
				var hash = s.ComputeHash(bytes);
				return BitConverter.ToString(hash);
			}
		}
	}
}
