using System.Web;

namespace ZenvaLix.Pipelines.UninstallApp
{
    /// <summary>
    /// When asked to, restarts the application, so that the assemblies, components and manifests
    /// of the removed app, which are read once per process, are no longer in use.
    /// </summary>
    public class ResetApplicationTask : IPipelineTask<UninstallAppPipelineArgs>
    {
        public PipelineExecutionResult Execute(UninstallAppPipelineArgs subject)
        {
            if (subject.ResetApplication)
                HttpRuntime.UnloadAppDomain();

            return PipelineExecutionResult.Success;
        }
    }
}
