// Stand-in for ServiceStack v3's ServiceStack.WebHost.Endpoints.AppHostBase: the web services'
// host. Init runs the host's Configure with a Funq container (whose Adapter then builds the
// services), takes the handler path from the config the host set, registers the Service classes of
// the given assemblies with their routes, and makes the host the Instance.
using System.Reflection;
using Funq;

namespace ServiceStack.WebHost.Endpoints
{
    public abstract class AppHostBase
    {
        private readonly Assembly[] _assembliesWithServices;
        private EndpointHostConfig _config = new EndpointHostConfig();

        protected AppHostBase(string serviceName, params Assembly[] assembliesWithServices)
        {
            _assembliesWithServices = assembliesWithServices;
        }

        public static AppHostBase Instance { get; private set; }

        public abstract void Configure(Container container);

        public void SetConfig(EndpointHostConfig config)
        {
            _config = config;
        }

        public void Init()
        {
            var container = new Container();
            Configure(container);
            ServiceController.HandlerPath = _config.ServiceStackHandlerFactoryPath;
            ServiceController.ServiceFactory = container.CreateService;
            ServiceController.Register(_assembliesWithServices);
            Instance = this;
        }
    }
}
