/*
 * Exception that carries an HTTP status code and an optional JSON error body. Constructors taking
 * a URL build the message through one of two FormatMessage overloads, using either the status code
 * or the HTTP method. The code-plus-model overload uses the caller's message as given. Setters are
 * private, so only constructors fill the properties. Overloads that omit them leave ErrorMessage
 * null and StatusCode at the enum default, 0.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization;
using Newtonsoft.Json.Linq;

namespace ZenvaLix.Headless.Application.Exceptions
{
    [Serializable]
    public class HeadlessHttpException : Exception
    {
        public JToken ErrorMessage { get; private set; }
        public HttpStatusCode StatusCode { get; private set; }

        public HeadlessHttpException() { }
        public HeadlessHttpException(string message) : base(message) { }
        public HeadlessHttpException(string url, HttpStatusCode code)
            : base(FormatMessage(url, code))
        {
            StatusCode = code;
        }
        public HeadlessHttpException(string url, HttpStatusCode code, JToken errorModel) : base(FormatMessage(url, code))
        {
            ErrorMessage = errorModel;
            StatusCode = code;
        }
        public HeadlessHttpException(HttpStatusCode code, JToken errorModel, string message) : base(message)
        {
            ErrorMessage = errorModel;
            StatusCode = code;
        }
        public HeadlessHttpException(string url, HttpStatusCode code, JToken errorModel, Exception innerException) : base(FormatMessage(url, code), innerException)
        {
            ErrorMessage = errorModel;
            StatusCode = code;
        }
        public HeadlessHttpException(string url, HttpMethod method, Exception innerException) : base(FormatMessage(url, method), innerException) { }

        public HeadlessHttpException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Example: url "basket" with HttpStatusCode.NotFound gives "Request to basket Failed with
        /// code NotFound.", because an interpolated enum renders as its member name.
        /// </summary>
        private static string FormatMessage(string url, HttpStatusCode code) => $"Request to {url} Failed with code {code}.";

        /// <summary>
        /// HttpMethod.Post renders as POST, giving "Request POST - basket Failed."
        /// </summary>
        private static string FormatMessage(string url, HttpMethod method) => $"Request {method} - {url} Failed.";
    }
}
