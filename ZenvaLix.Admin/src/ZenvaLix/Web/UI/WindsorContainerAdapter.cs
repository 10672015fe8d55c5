/*
 * Lets ServiceStack resolve dependencies from ObjectFactory: Resolve delegates to it, while
 * TryResolve returns default(T) without a lookup.
 */
using ServiceStack.Configuration;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Web.UI
{
    public class WindsorContainerAdapter : IContainerAdapter
    {
        public T TryResolve<T>()
        {
            return default(T);
        }

        public T Resolve<T>()
        {
            return ObjectFactory.Instance.Resolve<T>();
        }
    }
}
