/*
 * Offers two string helpers: a lowercase hex SHA-256 digest of a string's UTF-8 bytes, and a
 * cleaner that makes a name usable as a file name.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace ZenvaLix.Search.Extensions
{
    public static class CryptoExtensions
    {
        public static string ToSHA256(this string rawData)
        {
            using (var sha256Hash = SHA256.Create())
            {
                var bytes = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(rawData));
                // Convert byte array to a string
                var builder = new StringBuilder();
                for (var i = 0; i < bytes.Length; i++)
                {
                    // The "x2" format gives two lowercase hex digits per byte, so the 32-byte
                    // digest always becomes a 64-character string.
                    builder.Append(bytes[i].ToString("x2"));
                }
                return builder.ToString();
            }
        }

        private static readonly char[] InvalidFileNameChars = Path.GetInvalidFileNameChars();

        public static string FilenameSafe(this string filename)
        {
            var regex = new Regex(@"`\d+?");
            // Strips the backtick arity marker first, e.g. "List`1" becomes "List", then drops
            // every character the platform reports as invalid in file names.
            var strippedOffGeneric = regex.Replace(filename, "");
            var stripped = strippedOffGeneric
                .Where(ch => !InvalidFileNameChars.Contains(ch))
                .ToArray();
            return new string(stripped);
        }
    }
}
