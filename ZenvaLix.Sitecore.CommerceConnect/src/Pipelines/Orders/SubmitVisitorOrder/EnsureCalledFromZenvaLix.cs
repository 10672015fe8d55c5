using System;
using Sitecore.Commerce.Pipelines;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.GetBasket;
using ZenvaLix.Sitecore.CommerceConnect.Pipelines.Extensions;

namespace ZenvaLix.Sitecore.CommerceConnect.Pipelines.Orders.SubmitVisitorOrder
{
    /// <summary>
    /// Ensures that the SubmitVisitorOrder only can be called from zenvaLix through the ZenvaLix.Transactions.TransactionLibraryInternal.Checkout() method.
    /// </summary>
    public class EnsureCalledFromZenvaLix : PipelineProcessor<ServicePipelineArgs>
    {
        public override void Process(ServicePipelineArgs args)
        {
            // Requests without the "FromZenvaLix" flag set to true are rejected, so checkout must
            // go through the zenvaLix pipeline.
            if (!args.Request.OriginatesFromZenvalix())
            {
                throw new InvalidOperationException("SubmitVisitorOrder cannot be called from outside zenvaLix. Please use 'ZenvaLix.Transactions.TransactionLibraryInternal.Checkout()' to have the checkout pipeline in zenvaLix run.");
            }
        }
    }
}
