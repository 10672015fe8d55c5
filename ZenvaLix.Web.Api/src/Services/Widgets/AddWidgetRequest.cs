/*
 * ServiceStack request bound to the route below; its declared response type is a string.
 */
using ServiceStack.ServiceHost;

namespace ZenvaLix.Web.Api.Services.Widgets
{
    [Route("/Widgets/user/AddWidget")]
    public class AddWidgetRequest : IReturn<string>
    {
        public string Section { get; set; }
        public string WidgetName { get; set; }
    }
}
