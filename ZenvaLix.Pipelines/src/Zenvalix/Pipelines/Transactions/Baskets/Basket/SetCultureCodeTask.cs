/*
 * Stamps the purchase order with the current culture code from the injected localization context.
 * It overwrites any earlier value each time the task runs.
 */
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class SetCultureCodeTask : IPipelineTask<PurchaseOrder>
    {

        private ILocalizationContext LocalizationContext { get; set; }

        public SetCultureCodeTask (ILocalizationContext localizationContext)
        {
            LocalizationContext = localizationContext;
        }

        /// <summary>
        /// Executes the specified subject.
        /// </summary>
        /// <param name="subject">The purchase order.</param>
        /// <returns></returns>
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            // The code is read at execution time, so the order carries the culture that was
            // current when the pipeline last ran.
            subject.CultureCode = LocalizationContext.CurrentCultureCode;
            return PipelineExecutionResult.Success;
        }
    }
}
