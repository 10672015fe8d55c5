// Stand-in for ServiceStack v3's ServiceStack.ServiceHost.IHttpResponse: the response as the filter
// attributes see it, over System.Web's own response (OriginalResponse). A closed response ends the
// request: no later filter and no service runs, and nothing more is written.
namespace ServiceStack.ServiceHost
{
    public interface IHttpResponse
    {
        object OriginalResponse { get; }

        int StatusCode { get; set; }

        string StatusDescription { get; set; }

        bool IsClosed { get; }

        void Close();
    }
}
