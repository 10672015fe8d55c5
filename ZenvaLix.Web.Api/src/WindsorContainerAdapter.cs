/*
 * Lets ServiceStack's Funq container resolve dependencies from ObjectFactory; TryResolve turns any
 * resolution exception into default(T).
 */
using ServiceStack.Configuration;

using ZenvaLix.Infrastructure;

namespace ZenvaLix.Web.Api
{
	public class WindsorContainerAdapter : IContainerAdapter
	{
		public T TryResolve<T>()
		{
			try
			{
				return ObjectFactory.Instance.Resolve<T>();
			}
			catch
			{
				return default(T);
			}
		}

		public T Resolve<T>()
		{
			return ObjectFactory.Instance.Resolve<T>();
		}
	}
}
