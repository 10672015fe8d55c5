using System;
using System.Web;

namespace ZenvaLix.Infrastructure.Environment
{
    public class WebRuntimeInspector : IWebRuntimeInspector
    {
        /// <summary>
        /// Is we are in a HTTP web context denotes this.
        /// </summary>
        /// <returns>True if we are; otherwise false </returns>
        public bool IsWebContext()
        {
            try
            {
                // The Request check matters because Request can be unavailable or throw during
                // application start.
                return HttpContext.Current != null && HttpContext.Current.Request != null;
            }
            catch (HttpException)
            {
                // HttpContext.Current cannot be accessed in certain situations.
                return false;
            }
        }
    }
}
