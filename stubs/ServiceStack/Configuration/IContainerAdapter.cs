// Stand-in for ServiceStack v3's ServiceStack.Configuration.IContainerAdapter: hands the app host's
// container (Funq) over to another IoC container, which builds the services' dependencies.
namespace ServiceStack.Configuration
{
    public interface IContainerAdapter
    {
        /// <summary>The component, or default(T) when the container has none.</summary>
        T TryResolve<T>();

        T Resolve<T>();
    }
}
