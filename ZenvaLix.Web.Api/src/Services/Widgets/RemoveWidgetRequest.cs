/*
 * ServiceStack request taking Id from its route; it returns no body.
 */
using ServiceStack.ServiceHost;

namespace ZenvaLix.Web.Api.Services.Widgets
{
    [Route("/Widgets/user/RemoveWidget/{Id}")]
    public class RemoveWidgetRequest : IReturnVoid
    {
        public string Id { get; set; }
    }
}
