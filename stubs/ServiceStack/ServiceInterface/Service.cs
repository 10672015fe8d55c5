// Stand-in for ServiceStack v3's ServiceStack.ServiceInterface.Service: the base class of a web
// service. Its public Get/Post/Put/Delete methods, each taking one request DTO, are the operations
// that the handler (ServiceStack.WebHost.Endpoints) calls.
namespace ServiceStack.ServiceInterface
{
    public abstract class Service
    {
    }
}
