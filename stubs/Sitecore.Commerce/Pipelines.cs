// Stands in for Commerce Connect's pipeline parts (Sitecore.Commerce.Pipelines) and for its own processors of the cart
// pipelines, which keep the visitors' carts (here in memory, by cart id): the create, resume and create-or-resume
// pipelines save the result's cart for the requesting user, load finds a cart by its id, get lists a shop's carts of the
// requested users.
using System.Collections.Concurrent;
using System.Linq;
using Sitecore.Commerce.Entities.Carts;
using Sitecore.Commerce.Services;
using Sitecore.Commerce.Services.Carts;
using Sitecore.Pipelines;

namespace Sitecore.Commerce.Pipelines
{
    public class ServicePipelineArgs : PipelineArgs
    {
        public ServicePipelineArgs(ServiceProviderRequest request, ServiceProviderResult result)
        {
            Request = request;
            Result = result;
        }

        public ServiceProviderRequest Request { get; private set; }

        public ServiceProviderResult Result { get; private set; }
    }

    public abstract class PipelineProcessor<TArgs> where TArgs : PipelineArgs
    {
        public abstract void Process(TArgs args);
    }
}

namespace Sitecore.Commerce.Pipelines.Carts
{
    public class SaveCart : PipelineProcessor<ServicePipelineArgs>
    {
        internal static readonly ConcurrentDictionary<string, Cart> Carts = new ConcurrentDictionary<string, Cart>();

        public override void Process(ServicePipelineArgs args)
        {
            var cart = ((CartResult)args.Result).Cart;
            if (cart == null)
                return;
            var request = (CreateOrResumeCartRequest)args.Request;
            cart.ShopName = cart.ShopName ?? request.ShopName;
            cart.UserId = cart.UserId ?? request.UserId;
            Carts[cart.ExternalId] = cart;
        }
    }

    public class LoadCart : PipelineProcessor<ServicePipelineArgs>
    {
        public override void Process(ServicePipelineArgs args)
        {
            Cart cart;
            SaveCart.Carts.TryGetValue(((LoadCartRequest)args.Request).CartId ?? "", out cart);
            ((CartResult)args.Result).Cart = cart;
        }
    }

    public class GetCarts : PipelineProcessor<ServicePipelineArgs>
    {
        public override void Process(ServicePipelineArgs args)
        {
            var request = (GetCartsRequest)args.Request;
            ((GetCartsResult)args.Result).Carts = SaveCart.Carts.Values
                .Where(x => x.ShopName == request.ShopName && request.UserIds.Contains(x.UserId))
                .Cast<CartBase>().ToList().AsReadOnly();
        }
    }
}
