/*
 * Finds the criterion adapter that handles a target's runtime type by asking each adapter whether
 * it supports that type. It also exposes the whole set of adapters. Each factory instance resolves
 * that set from the object factory once, when the instance is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing.Targets;
using ZenvaLix.SystemHttp.Infrastructure.Adapters;

namespace ZenvaLix.SystemHttp.Helpers
{
    public class CriteriaAdapterFactory : ICriteriaAdapterFactory
    {
        public ICriterionAdapter GetAdapterForCriterion(ITarget criterion)
        {
            // Every adapter is tested, and the last one that supports the type wins. Registration
            // order therefore decides which adapter is used when two claim the same type.
            var adapter = CriteriaAdapters.LastOrDefault(x => x.Supports(criterion.GetType()));
            if (adapter == null)
            {
                throw new ArgumentNullException(string.Format("There was no adapter found for the following target: {0}",
                                                              criterion.GetType()));
            }
            return adapter;
        }

        public IList<ICriterionAdapter> GetAllAdaptersForCriteria()
        {
            if(CriteriaAdapters == null)
            {
                throw new ArgumentNullException("No adapters were found, please check the config files.");
            }
            return CriteriaAdapters;
        }

        /// <summary>
        /// ToList fixes the resolved adapters into a list at construction, so later calls reuse
        /// that same list.
        /// </summary>
        private IList<ICriterionAdapter> CriteriaAdapters { get; } = ZenvaLix.Infrastructure.ObjectFactory.Instance.ResolveAll<ICriterionAdapter>().ToList();
    }
}
