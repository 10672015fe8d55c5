/*
 * Sends a form-encoded POST of the given key/value pairs to a URL and returns the response body as
 * a string. The URL and pairs are fixed at construction, and each GetString call makes a new
 * request. The body is written as ASCII and the reply is read as UTF-8.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Collections.Generic;

namespace ZenvaLix.Transactions.Payments.Common
{
    public class HttpPost
    {
        readonly string _url;
        readonly IDictionary<string, string> _dictionary;
        public HttpPost(string url, IDictionary<string, string> dictionary)
        {
            _url = url;
            _dictionary = dictionary;
        }

        public string GetString()
        {
            var objRequest = (HttpWebRequest)WebRequest.Create(_url);
            objRequest.Method = "POST";
            objRequest.ContentType = "application/x-www-form-urlencoded";

            // Pairs join in dictionary enumeration order as key=value separated by &, e.g. {a:1,
            // b:2} gives a=1&b=2.
            var urlEncoded = string.Join("&", _dictionary.Select(a => a.Key + "=" + a.Value).ToArray());

            // Character count equals byte count only because the writer below uses ASCII, which is
            // one byte per character.
            objRequest.ContentLength = urlEncoded.Length;
            using (var myWriter = new StreamWriter(objRequest.GetRequestStream(), System.Text.Encoding.ASCII))
            {
                myWriter.Write(urlEncoded);
                myWriter.Close();
            }

            using (var objResponse = (HttpWebResponse)objRequest.GetResponse())
            using (var responseStream = objResponse.GetResponseStream())
            {
                var enc = System.Text.Encoding.GetEncoding("utf-8");
                // Pipe the stream to a higher level stream reader with the required encoding format. 
                using (var responseStreamReader = new StreamReader(responseStream, enc))
                {
                    return responseStreamReader.ReadToEnd();
                }
            }
        }
    }
}
