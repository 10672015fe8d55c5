/*
 * Declares a yes-or-no test of a single OrderLine.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Marketing.Targets
{
    public interface IOrderLineQualifier
    {
        bool IsSatisfiedBy(OrderLine orderLine);
    }
}
