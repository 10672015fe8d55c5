/*
 * Package action that deletes tree registrations for the application "Zenvalix" from a trees file.
 * Execute maps the targetFile attribute, loads the XML, removes each matching node and saves.
 */
using System;
using System.IO;
using System.Xml;
using ZenvaLix.Installer.Extensions;
using umbraco.interfaces;
using System.Web;
using System.Web.Hosting;
using Umbraco.Core.Logging;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    /// <summary>
    /// Removes every tree entry registered under the application "Zenvalix" from the given tree
    /// file.
    /// </summary>
    class ReinstallableRemoveOldApplicationTrees : IPackageAction
    {
        public bool Execute(string packageName, XmlNode xmlData)
        {
            var trees = new FileInfo(HostingEnvironment.MapPath(xmlData.GetAttributeValueFromNode("targetFile")));

            var xmlDocument = new XmlDocument();

            // Loading and saving errors are not caught here and reach the caller.
            xmlDocument.Load(trees.FullName);

            // Only add elements directly under the trees root whose application is exactly
            // "Zenvalix" match; the comparison is case-sensitive.
            var zenvalixTreeList = xmlDocument.SelectNodes("/trees/add[@application='Zenvalix']");

            // With no match the method returns before saving, so the file is left untouched.
            if (zenvalixTreeList.Count == 0)
            {
                return true;
            }

            for (var i = 0; i < zenvalixTreeList.Count; i++)
            {
                if (zenvalixTreeList[i].ParentNode != null)
                {
                    zenvalixTreeList[i].ParentNode.RemoveChild(zenvalixTreeList[i]);
                }
            }

            xmlDocument.Save(trees.FullName);

            return true;
        }

        public string Alias()
        {
            return "reinstallableRemoveOldApplicationTrees";
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            throw new NotImplementedException();
        }

        public XmlNode SampleXml()
        {
            throw new NotImplementedException();
        }
    }
}
