// Stands in for Commerce Connect's service providers (Sitecore.Commerce.Services, .Carts, .Orders): each call runs the
// pipeline of that name from the host's configuration on a ServicePipelineArgs holding the request and a new result,
// and returns the result.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sitecore.Commerce.Entities.Carts;
using Sitecore.Commerce.Pipelines;
using Sitecore.Pipelines;

namespace Sitecore.Commerce.Services
{
    public class PropertyCollection : Dictionary<string, object>
    {
        public bool Contains(string key)
        {
            return ContainsKey(key);
        }
    }

    public class ServiceProviderRequest
    {
        public PropertyCollection Properties { get; } = new PropertyCollection();
    }

    /// <summary>
    /// Empty in this stub. The Commerce Connect result also carries a Success flag and system
    /// messages, and neither exists here.
    /// </summary>
    public class ServiceProviderResult
    {
    }

    public abstract class ServiceProvider
    {
        protected TResult RunPipeline<TRequest, TResult>(string pipelineName, TRequest request)
            where TRequest : ServiceProviderRequest where TResult : ServiceProviderResult, new()
        {
            var result = new TResult();
            CorePipeline.Run(pipelineName, new ServicePipelineArgs(request, result));
            return result;
        }
    }
}

namespace Sitecore.Commerce.Services.Carts
{
    public class CreateOrResumeCartRequest : ServiceProviderRequest
    {
        /// <summary>
        /// The customerId and name arguments are dropped in this stub. Commerce Connect keeps them
        /// on the request as its customer id and cart name.
        /// </summary>
        public CreateOrResumeCartRequest(string shopName, string userId, string customerId, string name)
        {
            ShopName = shopName;
            UserId = userId;
        }

        public string ShopName { get; private set; }

        public string UserId { get; private set; }
    }

    public class LoadCartRequest : ServiceProviderRequest
    {
        public LoadCartRequest(string shopName, string cartId)
        {
            ShopName = shopName;
            CartId = cartId;
        }

        public string ShopName { get; private set; }

        public string CartId { get; private set; }
    }

    public class GetCartsRequest : ServiceProviderRequest
    {
        public GetCartsRequest(string shopName)
        {
            ShopName = shopName;
        }

        public string ShopName { get; private set; }

        public IList<string> UserIds { get; } = new List<string>();
    }

    public class CartResult : ServiceProviderResult
    {
        public Cart Cart { get; set; }
    }

    public class GetCartsResult : ServiceProviderResult
    {
        public IReadOnlyCollection<CartBase> Carts { get; set; } = new ReadOnlyCollection<CartBase>(new List<CartBase>());
    }

    public class CartServiceProvider : ServiceProvider
    {
        public CartResult CreateOrResumeCart(CreateOrResumeCartRequest request)
        {
            return RunPipeline<CreateOrResumeCartRequest, CartResult>("commerce.carts.createOrResumeCart", request);
        }

        public CartResult LoadCart(LoadCartRequest request)
        {
            return RunPipeline<LoadCartRequest, CartResult>("commerce.carts.loadCart", request);
        }

        public GetCartsResult GetCarts(GetCartsRequest request)
        {
            return RunPipeline<GetCartsRequest, GetCartsResult>("commerce.carts.getCarts", request);
        }
    }
}

namespace Sitecore.Commerce.Services.Orders
{
    public class SubmitVisitorOrderRequest : ServiceProviderRequest
    {
        public SubmitVisitorOrderRequest(Cart cart)
        {
            Cart = cart;
        }

        public Cart Cart { get; private set; }
    }

    public class SubmitVisitorOrderResult : ServiceProviderResult
    {
    }

    public class OrderServiceProvider : ServiceProvider
    {
        public SubmitVisitorOrderResult SubmitVisitorOrder(SubmitVisitorOrderRequest request)
        {
            return RunPipeline<SubmitVisitorOrderRequest, SubmitVisitorOrderResult>("commerce.orders.submitVisitorOrder", request);
        }
    }
}
