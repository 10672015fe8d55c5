using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.AddAddress
{
    /// <summary>
    /// OrderAddress is filled in by the pipeline.
    /// </summary>
    public class AddAddressResult
    {
        public OrderAddress OrderAddress { get; set; }
    }
}
