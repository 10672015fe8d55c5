using System;
using System.IO;
using System.IO.Packaging;
using ZenvaLix.Infrastructure.Runtime;

namespace ZenvaLix.Pipelines.InstallApp
{
    /// <summary>
    /// Unpacks the package that the upload left in SourcePath into a folder named after the app
    /// in the apps folder, keeping the package's folders, so the app's manifest lies at the top of
    /// that folder (where the installed apps are read from) and its assemblies below it (where the
    /// apps assembly loader finds them). Files already there are overwritten. The app's assemblies
    /// and manifest are read once per process, so it comes into use when the application restarts.
    /// </summary>
    public class ExtractAppPackageTask : IPipelineTask<InstallAppArgs>
    {
        private const string CorePropertiesContentType = "application/vnd.openxmlformats-package.core-properties+xml";

        public PipelineExecutionResult Execute(InstallAppArgs subject)
        {
            // Both names come from the request, so neither may point outside its folder.
            if (!IsPlainFileName(subject.FileName) || !IsPlainFileName(subject.AppName))
                return PipelineExecutionResult.Error;

            var appDirectory = Path.Combine(new DynamicAppsDirectoryLocator(AppDomain.CurrentDomain).LocateAppsDirectory().FullName, subject.AppName);

            // Path and name are joined with no separator, as in the upload, so this is the file
            // it saved.
            using (Package package = Package.Open(string.Format("{0}{1}", subject.SourcePath, subject.FileName), FileMode.Open, FileAccess.Read))
            {
                foreach (PackagePart packagePart in package.GetParts())
                {
                    // The package's own relationships and properties are no part of the app.
                    if (PackUriHelper.IsRelationshipPartUri(packagePart.Uri) || packagePart.ContentType == CorePropertiesContentType)
                        continue;

                    var relativePath = Uri.UnescapeDataString(packagePart.Uri.OriginalString).TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
                    var filePath = Path.Combine(appDirectory, relativePath);

                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));

                    using (var source = packagePart.GetStream(FileMode.Open, FileAccess.Read))
                    using (var target = File.Create(filePath))
                    {
                        source.CopyTo(target);
                    }
                }
            }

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
