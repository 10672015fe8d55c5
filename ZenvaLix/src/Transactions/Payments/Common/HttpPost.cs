/*
 * Sends a dictionary as a form-encoded POST to a fixed URL and returns the response body read as
 * UTF-8 text. Keys and values are joined verbatim as key=value pairs separated by '&'.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace ZenvaLix.Transactions.Payments.Common
{
    public class HttpPost
    {
        private readonly string _url;
        private readonly IDictionary<string, string> _dictionary;

        public HttpPost(string url, IDictionary<string, string> dictionary)
        {
            _url = url;
            _dictionary = dictionary;
        }

        public string GetString()
        {
            var request = (HttpWebRequest)WebRequest.Create(_url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            var dictionaryString = string.Join("&", _dictionary.Select(a => a.Key + "=" + a.Value).ToArray());

            // The character count is used as ContentLength; it matches the byte count only because
            // the body is written as ASCII.
            request.ContentLength = dictionaryString.Length;

            var streamWriter = new StreamWriter(request.GetRequestStream(), Encoding.ASCII);

            streamWriter.Write(dictionaryString);

            // Closing the writer flushes the body into the request stream; this has to happen
            // before GetResponse sends the request.
            streamWriter.Close();

            var responseStream = ((HttpWebResponse) request.GetResponse()).GetResponseStream();
            var encode = Encoding.GetEncoding("utf-8");
            var streamReader = new StreamReader(responseStream, encode);
          
            return streamReader.ReadToEnd();
        }
    }
}
