/*
 * Declares a test over a whole list of order lines; unlike its siblings, it does not extend
 * ITarget.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Marketing.Targets
{
    public interface IOrderLinesTarget
    {
        bool IsSatisfiedBy(IList<OrderLine> orderLines);
    }
}
