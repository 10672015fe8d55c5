/*
 * Resolves services from a Castle Windsor container that is built on the first Resolve call from
 * the file path AutoDiscoverConfig returns.
 */
using Castle.Windsor;

namespace ZenvaLix.Infrastructure
{
    public class ManualObjectFactory : ObjectFactory
    {        
        public override T Resolve<T>()
        {
            // Later calls reuse the stored container instead of building another.
            if (_container == null)
                _container = GetContainer();

            return _container.Resolve<T>();
        }

        private WindsorContainer GetContainer()
        {
            string file = AutoDiscoverConfig();

            var container = new ExtendedWindsorContainer(file);

            return container;
        }
    }
}
