using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines.AddAddress;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddAddress
{
    /// <summary>
    /// Pipeline used to add a <see cref="AddAddressRequest.AddressName"/> to the current basket. Basket will be created if none exists.
    /// </summary>
    public class AddAddressPipeline : Pipeline<IPipelineArgs<AddAddressRequest, AddAddressResult>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddAddressPipeline"/> class.
        /// </summary>
        public AddAddressPipeline(IPipelineTask<IPipelineArgs<AddAddressRequest, AddAddressResult>>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
