using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ZenvaLix.Transactions.Payments
{
    /// <summary>
    /// A base class for payment integrations which relies on md5 hashing when generation their urls.
    /// </summary>
    public abstract class AbstractMd5Computer
    {
        /// <summary>
        /// Gets the MD5 hash.
        /// </summary>
        /// <param name="input">The input.</param>
        protected virtual string GetMd5Hash(string input)
        {
            // Create a new instance of the MD5CryptoServiceProvider object.
            var md5Hasher = new MD5CryptoServiceProvider();

            // Convert the input string to a byte array and compute the hash.
            var data = Encoding.UTF8.GetBytes(input);

            data = md5Hasher.ComputeHash(data);

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            var sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            foreach (var t in data)
            {
                sBuilder.Append(t.ToString("x2").ToLower());
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();

        }
    }
}
