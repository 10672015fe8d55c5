/*
 * Returns the URL of an image, looked up by the node id in the route through the image service,
 * which is resolved from the object factory on each call.
 */
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using ZenvaLix.Content;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Api.Web.Services
{
    [Route("/Content/ImageUrl/{NodeId}")]
    public class ImageUrl : IReturn<string>
    {
        public string ContentType { get; set; }

        public string NodeId { get; set; }
    }
    
    public class ContentService : Service, IPelbeRenService
    {
        public string Get(ImageUrl request)
        {            
            var image = ObjectFactory.Instance.Resolve<IImageService>().GetImage(request.NodeId);
            return image.Url;
        }
    }
}
