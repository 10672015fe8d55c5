/*
 * ServiceStack request carrying a whole Widget in its body and returning nothing.
 */
using ServiceStack.ServiceHost;
using ZenvaLix.Web.Api.Model;

namespace ZenvaLix.Web.Api.Services.Widgets
{
    [Route("/Widgets/user/UpdateWidget")]
    public class UpdateWidgetRequest : IReturnVoid
    {
        public Widget Widget { get; set; }
    }
}
