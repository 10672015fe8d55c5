/*
 * ServiceStack app host that takes its service assemblies from the supplied IContainsWebservices
 * markers. Configure sends dependency resolution to ObjectFactory and serves the API under
 * zenvalixapi with Markdown disabled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using ServiceStack.Common;
using ServiceStack.ServiceHost;
using ServiceStack.WebHost.Endpoints;
using ServiceStack.WebHost.Endpoints.Extensions;

using ZenvaLix.Infrastructure;

namespace ZenvaLix.Web.Api
{
	public class ZenvaLixAppHost : AppHostBase
	{
		public ZenvaLixAppHost(IList<IContainsWebservices> containsWebserviceses)
			: base("ZenvaLix Web Services", containsWebserviceses.Select(x => x.GetType().Assembly).ToArray()) { }

		public override void Configure(Funq.Container container)
		{
			container.Adapter = new WindsorContainerAdapter();

			SetConfig(new EndpointHostConfig
			{
				ServiceStackHandlerFactoryPath = "zenvalixapi",
				EnableFeatures = Feature.All.Remove(Feature.Markdown)
			});
		}
	}
}
