/*
 * Package action that applies a list of configuration transformations to a target config file.
 * Initialize reads the target path and the Transformation child nodes from the action XML. Execute
 * wraps one ConfigurationTransformer pass over every transformation between the base class's
 * connection string read and set calls. Undo re-applies only the first transformation, and only
 * when more than one is listed. Failures that escape are logged and reported as false.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Xml;
using ZenvaLix.Installer;
using ZenvaLix.Installer.Extensions;
using Umbraco.Core.Logging;
using umbraco.BusinessLogic;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    public class MergeConfig : MergeConfigKeepingConnectionStringValue, IPackageAction
    {
        /// <summary>
        /// Filled by Initialize from each Transformation child's virtualPath and integrated
        /// attributes; Execute and Undo both call Initialize, so each call rebuilds it.
        /// </summary>
        public Transformation[] _transformations;
        string _configurationVirtualPath;
        FileInfo _targetConfig;
        /// <summary>
        /// Undo needs at least two transformations; with zero or one listed it skips the transform
        /// and still reports success.
        /// </summary>
        bool canBeUndone => _transformations.Length > 1;

        public string Alias()
        {
            return "MergeConfig";
        }

        public bool Execute(string packageName, XmlNode xmlData)
        {
            try
            {
                Initialize(xmlData);
                // Runs before any transformation and pairs with SetConnectionStringAttribute,
                // which runs after the transformer is disposed, so the two calls bracket the whole
                // merge.
                ReadConnectionStringAttribute();
                using (var transformer = new ConfigurationTransformer(_targetConfig))
                {
                    foreach (var transformation in _transformations)
                    {
                        var sourceFile = new FileInfo(HostingEnvironment.MapPath(transformation.VirtualPath));

                        // Errors handed to this callback are only logged and don't make Execute
                        // return false; false comes only from exceptions escaping the try block.
                        transformer.Transform(sourceFile, transformation.OnlyIfIisIntegrated, ex =>
                        {
                            LogHelper.Error<MergeConfig>(ex.Message, ex);
                        });
                    }
                }

                SetConnectionStringAttribute();
            }
            catch (Exception exp)
            {
                LogHelper.Error<MergeConfig>(exp.Message, exp);
                return false;
            }

            return true;
        }

        public void Initialize(XmlNode xmlData)
        {
            _configurationVirtualPath = xmlData.GetAttributeValueFromNode("targetConfig");
            // The base class receives the virtual path here, before the mapped file and the
            // transformation list are set.
            InitializeTargetDocumentPath(_configurationVirtualPath);
            _targetConfig = new FileInfo(HostingEnvironment.MapPath(xmlData.GetAttributeValueFromNode("targetConfig")));
            _transformations = xmlData.ProjectValueFromChildren("Transformation", n => new Transformation(n.GetAttributeValueFromNode("virtualPath"), n.GetAttributeFlagFromNode("integrated")));
        }

        public XmlNode SampleXml()
        {
            return
                helper.parseStringToXmlNode(
                    String.Format(
                        @"<Action runat=""install"" undo=""true"" alias=""{0}"" targetConfig=""~/web.config"" sourceConfig=""~/umbraco/Zenvalix/install/Zenvalix.config"" sourceConfigIntegratedMode=""~/umbraco/Zenvalix/install/Zenvalix.IIS7.config""/>",
                        Alias()));
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            try
            {
                Initialize(xmlData);

                if (canBeUndone)
                {
                    using (var transformer = new ConfigurationTransformer(_targetConfig))
                    {
                        // Only the first listed transformation is applied on undo; with entries
                        // [A, B], just A runs.
                        var sourceConfig = _transformations[0];
                        var sourceFile = new FileInfo(HostingEnvironment.MapPath(sourceConfig.VirtualPath));

                        transformer.Transform(sourceFile, sourceConfig.OnlyIfIisIntegrated, ex =>
                        {
                            LogHelper.Error<MergeConfig>(ex.Message, ex);
                        });
                    }
                }

                Log.Add(LogTypes.Notify, -1, "Cleaned Zenvalix config");
                return true;
            }
            catch (Exception exp)
            {
                LogHelper.Error<MergeConfig>(exp.Message,exp);
                return false;
            }
        }
    }
}
