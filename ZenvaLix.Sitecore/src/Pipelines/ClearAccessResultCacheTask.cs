/*
 * As a task in the user-role saving pipeline, it clears every registered cache named
 * AccessResultCache or master[items], then reports success.
 */
using System.Linq;
using Sitecore.Caching;
using ZenvaLix.Extensions;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.SaveUserRoles;

namespace ZenvaLix.Sitecore.Pipelines
{
    public class ClearAccessResultCacheTask : IPipelineTask<IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<SaveUserRolesRequest, SaveUserRolesResponse> subject)
        {                        
            // Names are matched exactly and case-sensitively, and success is returned even when
            // neither cache exists.
            CacheManager.GetAllCaches().Where(x => x.Name == "AccessResultCache" || x.Name == "master[items]").ForEach(x => x.Clear());            
            return PipelineExecutionResult.Success;
        }        
    }
}
