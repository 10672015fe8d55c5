using System.Collections.Generic;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.SystemHttp.Infrastructure.Adapters;

namespace ZenvaLix.SystemHttp.Helpers
{
    /// <summary>
    /// Looks up the adapters that handle each criterion (target) type.
    /// </summary>
    public interface ICriteriaAdapterFactory
    {
        ICriterionAdapter GetAdapterForCriterion(ITarget criterion);
        IList<ICriterionAdapter> GetAllAdaptersForCriteria();
    }
}
