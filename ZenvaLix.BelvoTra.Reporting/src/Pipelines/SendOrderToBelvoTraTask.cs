namespace ZenvaLix.BelvoTra.Reporting.Pipelines
{
    using Helpers;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Pipelines;

    /// <summary>
    /// Simple task run as part of the pipeline to send updates to BelvoTra
    /// </summary>
    public class SendOrderToBelvoTraTask : IPipelineTask<PurchaseOrder>
    {
        public string AccountKey { get; set; }
        public string RetailerKey { get; set; }
        public string CostProperty { get; set; }
        public string BarcodeProperty { get; set; }

        /// <summary>
        /// This method sends the order details to BelvoTra,
        /// </summary>
        /// <param name="order">The order being shipped.</param>
        public PipelineExecutionResult Execute(PurchaseOrder order)
        {
            // The helper is rebuilt from the configured properties on every execution, so changes
            // to those properties apply to the next order.
            var helper = new BelvoTraHelper(this.AccountKey, this.RetailerKey, this.CostProperty, this.BarcodeProperty);
                       

            // Without the keys there is no account to send to: the order goes on without it.
            if (!helper.IsInitialised)
            {
                return PipelineExecutionResult.Success; 
            }
            else
            {
                // The send result decides the step's outcome, and a false return reports Error to
                // the pipeline.
                if (helper.SendOrderToBelvoTra(order))
                {
                    return PipelineExecutionResult.Success;
                } 
                else
                {
                    return PipelineExecutionResult.Error;    
                }
            }                         
        }
    }
}
