// Stand-in for ServiceStack v3's marker interfaces on request DTOs (ServiceStack.ServiceHost):
// IReturn<T> tells what the service answers with, IReturnVoid that it answers with nothing.
namespace ServiceStack.ServiceHost
{
    public interface IReturn
    {
    }

    public interface IReturn<T> : IReturn
    {
    }

    public interface IReturnVoid : IReturn
    {
    }
}
