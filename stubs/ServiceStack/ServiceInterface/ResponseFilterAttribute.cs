// Stand-in for ServiceStack v3's ServiceStack.ServiceInterface.ResponseFilterAttribute: a filter put
// on a service class or operation that runs after the operation, with its answer (null for an
// operation that answers nothing), before the answer is written.
using System;
using ServiceStack.ServiceHost;

namespace ServiceStack.ServiceInterface
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true, AllowMultiple = true)]
    public abstract class ResponseFilterAttribute : Attribute
    {
        public abstract void Execute(IHttpRequest req, IHttpResponse res, object responseDto);
    }
}
