// Stand-in for the Funq container of ServiceStack v3's app host (AppHostBase.Configure gets it).
// It holds no registrations of its own: with an Adapter set, a service is the adapter's component of
// the service's type when the adapter has one, else it is built by its constructor with the most
// parameters, each parameter taken from the adapter (null when the adapter has none).
using System;
using System.Linq;
using System.Reflection;
using ServiceStack.Configuration;

namespace Funq
{
    public class Container
    {
        private static readonly MethodInfo TryResolveMethod = typeof(IContainerAdapter).GetMethod("TryResolve");

        public IContainerAdapter Adapter { get; set; }

        internal object CreateService(Type serviceType)
        {
            var service = TryResolve(serviceType);
            if (service != null) return service;

            var constructor = serviceType.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => TryResolve(p.ParameterType)).ToArray());
        }

        private object TryResolve(Type type)
        {
            return Adapter == null ? null : TryResolveMethod.MakeGenericMethod(type).Invoke(Adapter, null);
        }
    }
}
