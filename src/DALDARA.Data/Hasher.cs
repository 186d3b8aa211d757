using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace DALDARA.Data
{
	/// <summary>
	/// MD5 check of downloaded data against the hash the server gives with the file info.
	/// </summary>
	public static class Hasher
	{
		public static byte[] ComputeHash(byte[] data)
		{
			using (var md5 = MD5.Create())
				return md5.ComputeHash(data);
		}

		public static bool Check(byte[] data, byte[] hash)
		{
			return data != null && hash != null && ComputeHash(data).SequenceEqual(hash);
		}

		public static bool Check(string filePath, byte[] hash)
		{
			return Check(File.ReadAllBytes(filePath), hash);
		}
	}
}
