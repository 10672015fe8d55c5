/*
 * Copies a configured list of request property keys onto the new basket's purchase order as order
 * properties. Each key is written even when the request lacks it or holds null for it, in which
 * case the value is an empty string. An order property that already exists under the same key is
 * overwritten instead of being added a second time.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.CreateBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.CreateBasket
{
    public class AddPropertiesToOrderTask : IPipelineTask<IPipelineArgs<CreateBasketRequest, CreateBasketResponse>>
    {
        private readonly string[] _propertiesToCopy;
        public AddPropertiesToOrderTask(string[] propertiesToCopy)
        {
            _propertiesToCopy = propertiesToCopy;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<CreateBasketRequest, CreateBasketResponse> subject)
        {
            foreach (var propertyToCopy in _propertiesToCopy)
            {
                // Any non-null value is stored through ToString. Example: with the keys {"gift"}
                // and no Properties dictionary, the order gets gift = "".
                string value = subject.Request.Properties != null && subject.Request.Properties.ContainsKey(propertyToCopy) && subject.Request.Properties[propertyToCopy] != null ? subject.Request.Properties[propertyToCopy].ToString() : string.Empty;

                var newProperty = new OrderProperty { Key = propertyToCopy, Value = value };

                // A non-null indexer result means the key is already on the order, so it is set in
                // place instead of added again.
                if (subject.Response.PurchaseOrder[propertyToCopy] != null)
                {
                    subject.Response.PurchaseOrder[propertyToCopy] = newProperty.Value;
                }
                else
                {
                    subject.Response.PurchaseOrder.AddOrderProperty(newProperty);
                }
            }
            return PipelineExecutionResult.Success;
        }
    }
}
