// Stand-in for the Umbraco 4/6 host's umbraco.IO.IOHelper in its businesslogic assembly (a CMS host, not rebuilt): the
// place on disk of a path of the site, as the request's server maps it (outside a request, under the site's folder).
using System;
using System.IO;
using System.Web;

namespace umbraco.IO
{
    public static class IOHelper
    {
        public static string MapPath(string path)
        {
            return HttpContext.Current != null
                ? HttpContext.Current.Server.MapPath(path)
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.TrimStart('~', '/'));
        }
    }
}
