using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Beldemex.Library
{
	/// <summary>
	/// Every call creates its own MD5 instance, so calls share no hashing state.
	/// </summary>
	public class MD5Checksum
	{
		/// <summary>
		/// Get an md5 hash string for an underlying stream object
		/// </summary>
		/// <param name="stream">A readable System.IO.Stream object</param>
		/// <returns>A string hash of the underlying stream object contents</returns>
		public static string GetHashString(Stream stream)
		{
			// step 1, calculate MD5 hash from input
			MD5 md5 = new MD5CryptoServiceProvider();
			// Reads from the stream's current position to its end; the stream is not rewound or
			// closed.
			byte[] hash = md5.ComputeHash(stream);
			md5.Dispose();

			// step 2, convert byte array to hex string
			StringBuilder sb = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash)
			{
				// "x2" gives two lowercase hex digits per byte, e.g. 10 becomes "0a", so a 16-byte
				// MD5 result is always 32 characters.
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Get an md5 hash string for an underlying stream object
		/// </summary>
		/// <param name="buffer">A byte[] of values for which to calculate the MD5 sum</param>
		/// <returns>A string hash of the underlying stream object contents</returns>
		public static string GetHashString(byte[] buffer)
		{
			// step 1, calculate MD5 hash from input
			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] hash = md5.ComputeHash(buffer);

			// step 2, convert byte array to hex string
			StringBuilder sb = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Get an md5 hash string for a sub-region of an underlying byte[] object
		/// </summary>
		/// <param name="buffer">A byte[] of values for which to calculate the MD5 sum</param>
		/// <param name="offset">The position in the byte[] to begin calculating the MD5 sum</param>
		/// <param name="count">The number of bytes to be considered in the calculation of the MD5 sum</param>
		/// <returns>A string hash of the underlying stream object contents</returns>
		public static string GetHashString(byte[] buffer, int offset, int count)
		{
			// step 1, calculate MD5 hash from input
			MD5 md5 = new MD5CryptoServiceProvider();
			// Only buffer[offset] through buffer[offset + count - 1] is hashed; a range outside
			// the array throws.
			byte[] hash = md5.ComputeHash(buffer, offset, count);

			// step 2, convert byte array to hex string
			StringBuilder sb = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}
}
