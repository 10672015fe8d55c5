// Stand-in for ServiceStack v3's ServiceStack.ServiceHost.RouteAttribute: put on a request DTO, it
// names the path (e.g. "/Tree/Children/{NodeType}/{NodeId}") under which the DTO's service answers.
// {Name} segments fill the DTO property of that name. Verbs, when given ("GET,POST"), limit the
// HTTP methods the path answers to.
using System;

namespace ServiceStack.ServiceHost
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RouteAttribute : Attribute
    {
        public RouteAttribute(string path)
            : this(path, null)
        {
        }

        public RouteAttribute(string path, string verbs)
        {
            Path = path;
            Verbs = verbs;
        }

        public string Path { get; set; }

        public string Verbs { get; set; }
    }
}
