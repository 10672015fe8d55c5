/*
 * Derives a new Guid from an existing one and a key string, or a timestamp rendered in UTC with
 * invariant culture: the 16 Guid bytes are rotated right by one, then the key's UTF-8 bytes are
 * XORed in from index 0, wrapping after byte 15.
 */
using System;
using System.Globalization;
using System.Text;

namespace ZenvaLix.Extensions
{
	public static class GuidExtensions
	{
		// It creates a derived version of the supplied guid instance that has embeeded within it the supplied
		// key.
		public static Guid Derived(this Guid @this, string key)
		{
			var guidBytes = @this.ToByteArray();
			RotateBytes(guidBytes);
			MixInKeyBytes(key, guidBytes);
			return new Guid(guidBytes);
		}

		public static Guid Derived(this Guid @this, DateTime timestamp)
		{
			return Derived(@this, timestamp.ToUniversalTime().ToString(CultureInfo.InvariantCulture));
		}

		private static void MixInKeyBytes(string key, byte[] bytes)
		{
			var k = Encoding.UTF8.GetBytes(key);
			var i = 0;
			for (var p = 0; p < k.Length; p++)
			{
				bytes[i] ^= k[p];
				i++;
				if (i >= bytes.Length)
				{
					i = 0;
				}
			}
		}

		private static void RotateBytes(byte[] bytes)
		{
			// Example: bytes b0..b15 become b15, b0..b14.
			var b = bytes[15];
			for (var i = 14; i >= 0; --i)
			{
				bytes[i + 1] = bytes[i];
			}
			bytes[0] = b;
		}
	}
}
