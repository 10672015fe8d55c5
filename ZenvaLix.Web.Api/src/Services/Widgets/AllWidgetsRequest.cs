/*
 * Parameterless ServiceStack request whose declared response is a list of Widget objects.
 */
using System.Collections.Generic;
using ServiceStack.ServiceHost;
using ZenvaLix.Web.Api.Model;

namespace ZenvaLix.Web.Api.Services.Widgets
{
    [Route("/Widgets/All")]
    public class AllWidgetsRequest : IReturn<IList<Widget>>
    {
    }
}
