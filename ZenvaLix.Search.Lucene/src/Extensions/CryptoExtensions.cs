namespace ZenvaLix.Search.Lucene.Extensions
{
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    
    public static class CryptoExtensions
    {
        static readonly char[] InvalidFileNameChars = Path.GetInvalidFileNameChars();

        public static string ToSHA256(this string rawData)
        {
            // Create a SHA256   
            using (var sha256Hash = SHA256.Create())
            {
                // ComputeHash - returns byte array  
                var bytes = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(rawData));

                // Convert byte array to a string   
                var builder = new StringBuilder();
                for (var i = 0; i < bytes.Length; i++)
                {
                    // "x2" gives two lowercase hex digits per byte, so the result is always 64
                    // characters.
                    builder.Append(bytes[i].ToString("x2"));
                }

                return builder.ToString();
            }
        }

        /// <summary>
        /// Strips generic arity markers and characters invalid in file names, for example "List`1"
        /// becomes "List".
        /// </summary>
        public static string FilenameSafe(this string filename)
        {
            // SOLR mign throw exceptions on invalid and unsafe characters, where Lucene might only log warnings
            // Lets sanitize for cross compatibility
            return new string(new System.Text.RegularExpressions.Regex(@"`\d+?")
                .Replace(filename, "")
                .Where(ch => !InvalidFileNameChars.Contains(ch))
                .ToArray());
        }
    }
}
