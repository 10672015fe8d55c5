/*
 * Gives a LoadCart result a cart when it has none by putting a new default Cart in place of null.
 * A cart that is already there is kept, even an empty one.
 */
using Sitecore.Commerce.Entities.Carts;
using Sitecore.Commerce.Pipelines;
using Sitecore.Commerce.Services.Carts;
using Sitecore.Diagnostics;

namespace ZenvaLix.Sitecore.CommerceConnect.Pipelines.Carts.LoadCart
{
    public class WorkaroundForHasEmptyCartToInsureThatAbandonCartWillWork : PipelineProcessor<ServicePipelineArgs>
    {
        public override void Process(ServicePipelineArgs args)
        {
            Assert.ArgumentNotNull(args, "args");
            CartResult getCartResult = (CartResult) args.Result;
            
            if (getCartResult.Cart == null)
            {
                getCartResult.Cart = new Cart();
            }
        }
    }
}
