using System;
using System.IO;
using ZenvaLix.Infrastructure.Runtime;

namespace ZenvaLix.Pipelines.UninstallApp
{
    /// <summary>
    /// Deletes the app's folder (named after the app) from the apps folder, with everything in it.
    /// The app's assemblies are loaded from shadow copies, so their files are free to delete.
    /// </summary>
    public class DeleteAppTask : IPipelineTask<UninstallAppPipelineArgs>
    {
        public PipelineExecutionResult Execute(UninstallAppPipelineArgs subject)
        {
            // The name comes from the request, so it may not point outside the apps folder.
            if (!IsPlainFileName(subject.AppName))
                return PipelineExecutionResult.Error;

            var appDirectory = Path.Combine(new DynamicAppsDirectoryLocator(AppDomain.CurrentDomain).LocateAppsDirectory().FullName, subject.AppName);

            if (!Directory.Exists(appDirectory))
                return PipelineExecutionResult.Error;

            Directory.Delete(appDirectory, true);

            return PipelineExecutionResult.Success;
        }

        private static bool IsPlainFileName(string name)
        {
            return !string.IsNullOrEmpty(name)
                   && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                   && name != "." && name != ".."
                   && name == Path.GetFileName(name);
        }
    }
}
