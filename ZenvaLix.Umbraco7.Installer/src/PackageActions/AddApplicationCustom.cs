/*
 * An Umbraco package action that creates a back-office section from the appName, appAlias and
 * appIcon attributes of its XML element, and removes it again on undo. Execute goes through
 * SectionService. Undo first deletes the user-to-section permission rows with raw SQL, then the
 * section's trees, then the application itself.
 */
using System;
using System.Xml;
using umbraco;
using umbraco.BusinessLogic;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;
using umbraco.DataLayer;
using Umbraco.Core;
using Umbraco.Core.Logging;
using Umbraco.Core.Services;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    public class AddApplicationCustom : IPackageAction
    {
        private const string REVOKE_SQL = "DELETE umbracoUser2app FROM umbracoUser2app WHERE umbracoUser2App.app = @AppAlias";

        public string Alias()
        {
            return "addApplicationCustom";
        }

        /// <summary>
        /// A missing attribute makes Attributes[...] return null, so .Value throws here; Execute
        /// has no catch, unlike Undo.
        /// </summary>
        public bool Execute(string packageName, XmlNode xmlData)
        {
            string appName = xmlData.Attributes["appName"].Value;
            string appAlias = xmlData.Attributes["appAlias"].Value;
            string appIcon = xmlData.Attributes["appIcon"].Value;

            var sectionService = ApplicationContext.Current.Services.SectionService;
            sectionService.MakeNew(appName, appAlias, appIcon);

            return true;
        }
        public XmlNode SampleXml()
        {
            // Return a sample of the xml config file... 
            return umbraco.cms.businesslogic.packager.standardPackageActions.helper.parseStringToXmlNode(
                    string.Format("<Action runat=\"install\" undo=\"false\" alias=\"{0}\" appName=\"Zenvalix\" appAlias=\"Zenvalix\" appIcon=\"Zenvalix.gif\"/>"
                        , Alias()));
        }
        /// <summary>
        /// Deletions run in order: permissions, then trees, then the application. If any step
        /// throws, the error is logged and false is returned, and the deletions already done stay
        /// done.
        /// </summary>
        public bool Undo(string packageName, XmlNode xmlData)
        {
            try
            {
                string appAlias = xmlData.Attributes["appAlias"].Value;

                RevokePermissionsForApp(appAlias);

                foreach (ApplicationTree appTree in ApplicationTree.getApplicationTree(appAlias))
                    appTree.Delete();

                umbraco.BusinessLogic.Application.getByAlias(appAlias).Delete();

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error<AddApplicationCustom>(ex.Message, ex);
                return false;
            }
        }

        private void RevokePermissionsForApp(string appAlias)
        {
            IParameter parameter = umbraco.BusinessLogic.Application.SqlHelper.CreateParameter("@AppAlias", appAlias);
            umbraco.BusinessLogic.Application.SqlHelper.ExecuteNonQuery(REVOKE_SQL, parameter);
        }
    }
}
