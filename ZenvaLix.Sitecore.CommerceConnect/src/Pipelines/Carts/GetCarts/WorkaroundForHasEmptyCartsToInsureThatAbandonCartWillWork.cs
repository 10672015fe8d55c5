/*
 * Post-processes a GetCarts result. When no carts were found, it puts a read-only list with one
 * placeholder CartBase in its place. Results that already hold carts are left untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitecore.Commerce.Entities;
using Sitecore.Commerce.Entities.Carts;
using Sitecore.Commerce.Pipelines;
using Sitecore.Commerce.Services.Carts;
using Sitecore.Diagnostics;

namespace ZenvaLix.Sitecore.CommerceConnect.Pipelines.Carts.GetCarts
{
    public class WorkaroundForHasEmptyCartsToInsureThatAbandonCartWillWork : PipelineProcessor<ServicePipelineArgs>
    {
        public override void Process(ServicePipelineArgs args)
        {
            Assert.ArgumentNotNull(args, "args");
            GetCartsResult getCartResult = (GetCartsResult) args.Result;
            GetCartsRequest getCartsRequest = (GetCartsRequest) args.Request;

            if (!getCartResult.Carts.Any())
            {
                // The placeholder gets a new random GUID as ExternalId and the shop name "dummy".
                // Its UserId is the first requested user id, or null if UserIds is empty.
                getCartResult.Carts =
                    new List<CartBase> {new CartBase {ExternalId = Guid.NewGuid().ToString(), ShopName = "dummy", UserId = getCartsRequest.UserIds.FirstOrDefault()}}.AsReadOnly();
            }
        }
    }
}
