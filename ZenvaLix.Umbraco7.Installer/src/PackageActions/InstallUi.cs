/*
 * A package action that merges the node definitions in ~/umbraco/Zenvalix/install/Zenvalixui.xml
 * into Umbraco's config/create/ui.xml. A backup of ui.xml is saved first. Execute logs any
 * exception and returns false, and Undo throws NotImplementedException.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Hosting;
using System.Xml;
using System.Xml.Linq;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;
using ZenvaLix.Installer;
using Umbraco.Core.Logging;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    /// <summary>
    /// Install the ui's for Zenvalix Umbraco section.
    /// </summary>
    public class InstallUi : IPackageAction
    {
        public string Alias()
        {
            return "InstallUi";
        }

        public bool Execute(string packageName, XmlNode xmlData)
        {
            try
            {
                Install();

                return true;
            }
            catch (Exception e)
            {
                LogHelper.Error<InstallUi>(e.Message, e);
                return false;
            }
        }

        /// <summary>
        /// The backup is written before the merge, so a failed merge or save still leaves the prior
        /// content in ui.xml.backup; each run overwrites that backup. Virtual so a subclass can
        /// replace the procedure.
        /// </summary>
        public virtual void Install()
        {
            var umbracoPath = GetUmbracoPath();
            var configFileNameAndPath = HostingEnvironment.MapPath(ConcatPaths(umbracoPath, "/config/create/ui.xml"));
            var nodesToMergePath = HostingEnvironment.MapPath("~/umbraco/Zenvalix/install/Zenvalixui.xml");

            XElement existingUiNodes = XElement.Load(configFileNameAndPath);
            XElement nodesToMerge = XElement.Load(nodesToMergePath);

            var backupFile = HostingEnvironment.MapPath(ConcatPaths(umbracoPath, "/config/create/ui.xml.backup"));
            existingUiNodes.Save(backupFile);

            var installer = new UiInstaller();
            var mergedUiNodes = installer.Merge(existingUiNodes, nodesToMerge);

            mergedUiNodes.Save(configFileNameAndPath);
        }

        public XmlNode SampleXml()
        {
            return helper.parseStringToXmlNode(string.Format(@"<Action runat=""install"" undo=""false"" alias=""{0}"" />"
                , Alias()));
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Example: "~/umbraco" and "/config/create/ui.xml" give "~/umbraco//config/create/ui.xml",
        /// and Replace then collapses it to "~/umbraco/config/create/ui.xml". Any other "//" in
        /// either part is collapsed as well.
        /// </summary>
        private string ConcatPaths(string path1, string path2)
        {
            path1 = path1.EndsWith("/") ? path1 : path1 += "/";

            return (path1 + path2).Replace("//", "/");
        }

        /// <summary>
        /// Returns null when the umbracoPath setting is absent, and ConcatPaths then throws on
        /// EndsWith.
        /// </summary>
        private string GetUmbracoPath()
        {
            return ConfigurationManager.AppSettings["umbracoPath"];
        }
    }
}
