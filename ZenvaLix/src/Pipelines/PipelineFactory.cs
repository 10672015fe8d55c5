/*
 * Looks up pipelines in the ObjectFactory container: one method lists the service ids registered
 * for IPipeline<T>, and the other resolves one pipeline by that name.
 */
using System.Collections.Generic;
using ZenvaLix.Infrastructure;


namespace ZenvaLix.Pipelines
{
    public static class PipelineFactory
    {
        public static IEnumerable<string> AvailablePipelinesFor<T>()
        {
            return ObjectFactory.Instance.GetServiceIdsFor<IPipeline<T>>();
        }

        public static IPipeline<T> Create<T>(string name)
        {
            return ObjectFactory.Instance.Resolve<IPipeline<T>>(name);
        }
    }
}
