// Stand-in for ServiceStack v3's ServiceStack.ServiceInterface.AuthenticateAttribute: a request
// filter put on a service class or on one of its operations. The handler runs the class's filters,
// then the operation's, each in the order they are written, before the service is built; a filter
// that closes the response ends the request.
using System;
using ServiceStack.ServiceHost;

namespace ServiceStack.ServiceInterface
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true, AllowMultiple = true)]
    public abstract class AuthenticateAttribute : Attribute
    {
        public abstract void Execute(IHttpRequest req, IHttpResponse res, object requestDto);
    }
}
