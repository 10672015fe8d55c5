/*
 * Loads the packaged connection-string transformation and writes it into each of three environment
 * XDT files in the application root. When a file exists and has a root, its begin-marker comment
 * is looked up. If the version recorded in that marker equals the runtime assembly version
 * reported by RuntimeVersionChecker, the file is left untouched. Otherwise the old marked section
 * is removed, and the transformation's root children, wrapped in new begin and end markers, are
 * inserted at the start of the file's root. In every other case the transformation document
 * itself, with markers added, is saved under the file's name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Hosting;
using System.Xml;
using System.Xml.Linq;
using ZenvaLix.Installer;

namespace ZenvaLix.Umbraco7.Installer.InstallationSteps
{
    public class MergeTransformations : IInstallationStep
    {
        public MergeTransformations(RuntimeVersionChecker runtimeVersionChecker)
        {
            _runtimeVersionChecker = runtimeVersionChecker;
        }

        private readonly RuntimeVersionChecker _runtimeVersionChecker;
        /// <summary>
        /// Names relative to HostingEnvironment.ApplicationPhysicalPath; each one is handled in
        /// list order.
        /// </summary>
        private IList<string> transformationFileNames = new List<string>
            {"web.development.xdt.config", "web.staging.xdt.config", "web.live.xdt.config"};

        /// <summary>
        /// The begin text is found with Contains in IsTransformationUpdated and the end text in
        /// RemoveNodeFromZenvalixSection, so changing either stops sections in files written
        /// earlier from being recognised.
        /// </summary>
        private string ZenvalixBeginCommentSection = "Zenvalix section begins.";
        private string ZenvalixEndCommentSection = "Zenvalix section ends";

        public void Execute()
        {
            XDocument transformation = XDocument.Load(HostingEnvironment.ApplicationPhysicalPath + "umbraco/Zenvalix/install/ZenvalixConnectionString.UaaS.config");
            foreach (var targetTransformationFileName in transformationFileNames)
            {
                // Every file shares one loaded document, and AddCommentsToZenvalixSection adds
                // markers to it on each pass, so later files receive earlier passes' markers as
                // well.
                HandleTransformation(transformation, targetTransformationFileName);     
            }
        }

        private void HandleTransformation(XDocument transformation, string targetTransformationFileName)
        {
            if (File.Exists(HostingEnvironment.ApplicationPhysicalPath + targetTransformationFileName))
            {
                XDocument existingTranformation = XDocument.Load(HostingEnvironment.ApplicationPhysicalPath + targetTransformationFileName);
                if (existingTranformation.Root != null)
                {
                    ModifyExistingTranformation(transformation, targetTransformationFileName, existingTranformation);
                    return;
                }
            }

            CreateTransformationFiles(transformation, targetTransformationFileName);
        }

        private void ModifyExistingTranformation(XDocument transformation, string targetTransformationFileName, XDocument existingTranformation)
        {
            XNode ZenvalixBeginComment;
            // The out value is the begin marker, or null when there is none; with null,
            // RemoveNodeFromZenvalixSection does nothing and only the insert happens.
            if (IsTransformationUpdated(existingTranformation, out ZenvalixBeginComment)) return;

            RemoveNodeFromZenvalixSection(ZenvalixBeginComment);
            AddCommentsToZenvalixSection(transformation);

            // LINQ to XML clones nodes that already have a parent when adding them, so the shared
            // transformation document keeps its children for the next file.
            existingTranformation.Root.AddFirst(transformation.Root.Nodes());

            existingTranformation.Save(HostingEnvironment.ApplicationPhysicalPath + targetTransformationFileName);
        }

        private bool IsTransformationUpdated(XDocument existingTranformation, out XNode ZenvalixBeginComment)
        {
            ZenvalixBeginComment = (from x in existingTranformation.Root.Nodes()
                where x.NodeType == XmlNodeType.Comment
                where x.ToString().Contains(ZenvalixBeginCommentSection)
                select x).FirstOrDefault();

            if (ZenvalixBeginComment != null
                && new System.Version(ZenvalixBeginComment.ToString().Split(new char[] { ':' })[1].TrimEnd(new char[] { '-', '-', '>' })).Equals(_runtimeVersionChecker.GetZenvalixRuntimeAssemblyVersion()))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Removes the given node and every following sibling up to and including the first one
        /// whose text contains the end marker. If no end marker follows, all later siblings are
        /// removed.
        /// </summary>
        private void RemoveNodeFromZenvalixSection(XNode node)
        {
            if (node == null) return;
            if (!node.ToString().Contains(ZenvalixEndCommentSection))
            {
                RemoveNodeFromZenvalixSection(node.NextNode);
            }
            // Removal runs after the recursive call returns, so NextNode is read while the current
            // node is still attached.
            node.Remove();
        }

        private void CreateTransformationFiles(XDocument transformation, string targetTransformationFileName)
        {
            AddCommentsToZenvalixSection(transformation);
            transformation.Save(HostingEnvironment.ApplicationPhysicalPath + targetTransformationFileName);
        }

        /// <summary>
        /// The begin marker goes before the root's first child and the end marker after its last
        /// child, so the pair brackets everything in the root.
        /// </summary>
        private void AddCommentsToZenvalixSection(XDocument transformation)
        {
            XComment beginZenvalixSection = new XComment(string.Format("{0} Version:{1}", ZenvalixBeginCommentSection, _runtimeVersionChecker.GetZenvalixRuntimeAssemblyVersion()));
            XComment endZenvalixSection = new XComment(ZenvalixEndCommentSection);

            if (transformation.Root != null)
            {
                transformation.Root.FirstNode.AddBeforeSelf(beginZenvalixSection);
                transformation.Root.LastNode.AddAfterSelf(endZenvalixSection);
            }
        }
    }
}
