// Stand-in for ServiceStack v3's ServiceStack.WebHost.Endpoints.EndpointHostConfig: the settings an
// app host gives SetConfig. ServiceStackHandlerFactoryPath is the path under which web.config maps
// ServiceStackHttpHandlerFactory (e.g. "zenvalixapi"); the routes are matched below it.
using ServiceStack.ServiceHost;

namespace ServiceStack.WebHost.Endpoints
{
    public class EndpointHostConfig
    {
        public string ServiceStackHandlerFactoryPath { get; set; }

        public Feature EnableFeatures { get; set; }
    }
}
