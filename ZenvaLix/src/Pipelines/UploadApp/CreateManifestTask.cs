/*
 * Reads the manifest from an uploaded app package into the response. Execute checks the file name,
 * opens the package saved at Path plus the name read-only, and hands the first part whose URI ends
 * in .nuspec to WriteManifestData. That method copies a fixed set of element texts into an
 * AppManifest. A bad name or a package without such a part yields Error, which makes Pipeline<T>
 * undo the executed tasks without throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Apps;
using System.IO.Packaging;
using System.IO;
using System.Xml;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Pipelines.UploadApp
{
    public class CreateManifestTask : IPipelineTask<IPipelineArgs<UploadAppRequest, UploadAppResponse>>
    {
        /// <summary>
        /// Suffix matched against each part URI; the EndsWith comparison is case-sensitive.
        /// </summary>
        private string manifestExtenden = ".nuspec";

        public PipelineExecutionResult Execute(IPipelineArgs<UploadAppRequest, UploadAppResponse> subject)
        {
            if (!IsPlainFileName(subject.Request.File.Name))
                return PipelineExecutionResult.Error;

            // Path and name are joined with no separator in between, as in "apps/" + "shop.nupkg".
            // FileMode.Open needs the file to exist already, so the save task must have run first.
            using (Package package = Package.Open((string.Format("{0}{1}", subject.Request.Path, subject.Request.File.Name)), FileMode.Open, FileAccess.Read))
            {
                foreach (PackagePart packagePart in package.GetParts())
                { 
                    // The first matching part wins; any later .nuspec parts are ignored.
                    if (packagePart.Uri.ToString().EndsWith(manifestExtenden))
                    {
                        var appManifest = WriteManifestData(packagePart);
                        appManifest.AppFileName = subject.Request.File.Name;
                        subject.Response.AppMainFest = appManifest;
                        return PipelineExecutionResult.Success;
                    }
                }      
            }

            return PipelineExecutionResult.Error;
        }

        private AppManifest WriteManifestData(PackagePart part)
        {
            AppManifest appManifest = new AppManifest();
            XmlTextReader appManifestData = new XmlTextReader(part.GetStream(FileMode.Open, FileAccess.Read));
            // With no resolver set, external resources referenced by the XML are not fetched.
            appManifestData.XmlResolver = null;
            // Read walks every node, so an element with a matching name anywhere in the document,
            // at any depth, overwrites an earlier value.
            while (appManifestData.Read())
            {
                switch (appManifestData.Name)
                {
                    case "id":
                        // End tags share the name, so they are skipped. For a start tag, one Read
                        // moves to the next node, normally the text. For an empty "<id/>" that
                        // next node is whatever follows, such as indentation whitespace.
                        if (appManifestData.NodeType != XmlNodeType.EndElement)
                        {
                            appManifestData.Read();
                            appManifest.Id = ValidateValue(appManifestData.Value);
                        }
                        break;
                    case "title":
                        if (appManifestData.NodeType != XmlNodeType.EndElement)
                        {
                            appManifestData.Read();
                            appManifest.Title = ValidateValue(appManifestData.Value);
                        }
                        break;
                    case "version":
                        if (appManifestData.NodeType != XmlNodeType.EndElement)
                        {
                            appManifestData.Read();
                            appManifest.Version = ValidateValue(appManifestData.Value);
                        }
                        break;
                    case "authors":
                        if (appManifestData.NodeType != XmlNodeType.EndElement)
                        {
                            appManifestData.Read();
                            appManifest.Authors = ValidateValue(appManifestData.Value);
                        }
                        break;
                    case "owners":
                        if (appManifestData.NodeType != XmlNodeType.EndElement)
                        {
                            appManifestData.Read();
                            appManifest.Owners = ValidateValue(appManifestData.Value);
                        }
                        break;
                    case "iconUrl":
                        if (appManifestData.NodeType != XmlNodeType.EndElement)
                        {
                            appManifestData.Read();
                            appManifest.IconUrl = ValidateValue(appManifestData.Value);
                        }
                        break;
                    case "releaseNotes":
                        if (appManifestData.NodeType != XmlNodeType.EndElement)
                        {
                            appManifestData.Read();
                            appManifest.ReleaseNotes = RefactorReleaseNotes(ValidateValue(appManifestData.Value));
                        }
                        break;
                    case "description":
                        if (appManifestData.NodeType != XmlNodeType.EndElement)
                        {
                            appManifestData.Read();
                            appManifest.Description = ValidateValue(appManifestData.Value);
                        }
                        break;
                }
            }
            appManifestData.Close();
            return appManifest;
        }

        /// <summary>
        /// Tabs are removed, the text is split on "\n" and whitespace-only lines are dropped; for
        /// example, "Fix A\n\tFix B\n\n" gives ["Fix A", "Fix B"].
        /// </summary>
        private IList<string> RefactorReleaseNotes(string releaseNotes)
        {
            releaseNotes = releaseNotes.Replace("\t", "");
            return releaseNotes.Split(new string[] { "\n" }, StringSplitOptions.None).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
        }

        /// <summary>
        /// A name passes only when it is non-empty, free of invalid file-name characters, not "."
        /// or "..", and equal to its own Path.GetFileName, so "../x.nupkg" fails.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return !string.IsNullOrEmpty(name)
                   && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                   && name != "." && name != ".."
                   && name == Path.GetFileName(name);
        }

        /// <summary>
        /// Only this exact newline-plus-four-spaces value, the indentation that follows an empty
        /// element, becomes empty; any other whitespace is returned as is.
        /// </summary>
        private string ValidateValue(string value)
        {
            if (value == "\r\n    ")
            {
                return string.Empty;
            }
            else
            {
                return value;
            }
        }
    }
}
