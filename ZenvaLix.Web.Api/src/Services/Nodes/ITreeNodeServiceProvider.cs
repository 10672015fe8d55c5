/*
 * Internal lookup returning the ITreeNodeService that matches a service-type string.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Web.Api.Services.Nodes
{
	internal interface ITreeNodeServiceProvider
	{
		ITreeNodeService GetTreeNodeService(string serviceType);
	}
}
