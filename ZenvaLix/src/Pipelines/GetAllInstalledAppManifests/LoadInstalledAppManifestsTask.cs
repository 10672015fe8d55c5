using ZenvaLix.Apps;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.Pipelines.GetAllInstalledAppManifests
{
    /// <summary>
    /// Adds the manifest of each app installed under the apps folder to the pipeline's list.
    /// </summary>
    public class LoadInstalledAppManifestsTask : IPipelineTask<GetAllInstalledAppManifestArgs>
    {
        [Mandatory]
        public IAppsService AppsService { get; set; }

        public PipelineExecutionResult Execute(GetAllInstalledAppManifestArgs subject)
        {
            subject.AppManifests.AddRange(AppsService.GetInstalledAppManifests());
            return PipelineExecutionResult.Success;
        }
    }
}
