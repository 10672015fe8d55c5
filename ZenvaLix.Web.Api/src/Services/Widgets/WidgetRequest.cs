/*
 * ServiceStack request taking Section from the route, declared to return a list of Widget.
 */
using System.Collections.Generic;
using ServiceStack.ServiceHost;
using ZenvaLix.Web.Api.Model;

namespace ZenvaLix.Web.Api.Services.Widgets
{
    [Route("/Widgets/user/{Section}")]
    public class WidgetRequest : IReturn<IList<Widget>>
    {
        public string Section { get; set; }
    }
}
