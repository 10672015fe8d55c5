/*
 * Stamps the purchase order with the culture code that the injected localization context reports,
 * then reports success.
 */
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Basket
{
    /// <summary>
    /// Sets the CultureCodeOnAPurchaseOrder to match the current
    /// Localization Context.
    /// </summary>
    public class SetCultureCodeTask : IPipelineTask<PurchaseOrder>
    {
        /// <summary>
        /// Set once in the constructor; CurrentCultureCode is read on each Execute call, not when
        /// the task is built.
        /// </summary>
        ILocalizationContext LocalizationContext { get; set; }

        public SetCultureCodeTask(ILocalizationContext localizationContext)
        {
            LocalizationContext = localizationContext;
        }

        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            subject.CultureCode = LocalizationContext.CurrentCultureCode;

            return PipelineExecutionResult.Success;
        }
    }
}
