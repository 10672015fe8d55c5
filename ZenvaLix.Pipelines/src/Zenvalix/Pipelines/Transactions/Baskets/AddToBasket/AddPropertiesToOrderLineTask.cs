using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.AddToBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddToBasket
{
    public class AddPropertiesToOrderLineTask : IPipelineTask<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>
    {
        private readonly string[] _propertiesToCopy;

        public AddPropertiesToOrderLineTask(string[] propertiesToCopy)
        {
            _propertiesToCopy = propertiesToCopy;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<AddToBasketRequest, AddToBasketResponse> subject)
        {
            // For each property that should be added to the order line do the following:
            foreach (var property in _propertiesToCopy)
            {
                // If the request contains this property add it to the orderline
                if (subject.Request.Properties.ContainsKey(property))
                {
                    // Values are stored as strings.
                    OrderProperty newProperty = new OrderProperty { Key = property, Value = subject.Request.Properties[property].ToString(), Order = subject.Request.PurchaseOrder, OrderLine = subject.Response.OrderLine };

                    // If order line already contains property - replace instead of adding
                    if (subject.Response.OrderLine[property] != null)
                    {
                        subject.Response.OrderLine[property] = newProperty.Value;
                    }
                    else
                    {
                        subject.Response.OrderLine.OrderProperties.Add(newProperty);
                    }
                }
            }
            return PipelineExecutionResult.Success;
        }
    }
}
