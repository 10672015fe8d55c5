// Stand-in for ServiceStack v3's ServiceStack.ServiceHost.IHttpRequest: the request as the filter
// attributes see it, over System.Web's own request.
namespace ServiceStack.ServiceHost
{
    public interface IHttpRequest
    {
        object OriginalRequest { get; }
    }
}
