/*
 * Package action that registers a back-office application from the appName, appAlias and appIcon
 * attributes of its action XML on install, and on undo removes the user permissions, trees and
 * application record for that alias.
 */
using System;
using System.Xml;
using umbraco.BusinessLogic;
using umbraco.DataLayer;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;

namespace ZenvaLix.Installer.PackageActions
{
    public class AddApplicationCustom : IPackageAction
    {
        /// <summary>
        /// Deletes every user-to-application row for the alias; the alias is passed as a parameter,
        /// not spliced into the SQL text.
        /// </summary>
        private const string REVOKE_SQL = "DELETE umbracoUser2app FROM umbracoUser2app WHERE umbracoUser2App.app = @AppAlias";

        #region IPackageAction Members
        /// <summary>
        /// A missing attribute makes the indexer return null and the read throws; unlike Undo,
        /// nothing here catches it.
        /// </summary>
        public bool Execute(string packageName, XmlNode xmlData)
        {
            string appName = xmlData.Attributes["appName"].Value;
            string appAlias = xmlData.Attributes["appAlias"].Value;
            string appIcon = xmlData.Attributes["appIcon"].Value;

            Application.MakeNew(appName, appAlias, appIcon);

            return true;
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            // Steps run in order and stop at the first exception, which is logged and turns into
            // false; steps already done are not rolled back.
            try
            {
                string appAlias = xmlData.Attributes["appAlias"].Value;

                RevokePermissionsForApp(appAlias);

                ApplicationTree[] appTree = ApplicationTree.getApplicationTree(appAlias);
                foreach (ApplicationTree currentApp in appTree)
                {
                    currentApp.Delete();
                }

                Application.getByAlias(appAlias).Delete();
                return true;
            }
            catch (Exception ex)
            {
                Log.Add(LogTypes.Error, -1, ex.Message + "\n" + ex.TargetSite + "\n" + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// The alias attribute of an Action element selects this action, as the SampleXml output
        /// shows.
        /// </summary>
        public string Alias()
        {
            return "addApplicationCustom";
        }

        public XmlNode SampleXml()
        {
            string sample = string.Format(
                "<Action runat=\"install\" undo=\"false\" alias=\"{0}\" appName=\"zenvaLix\" appAlias=\"zenvaLix\" appIcon=\"zenvalix.gif\"/>",
                Alias());
            return helper.parseStringToXmlNode(sample);
        }

        #endregion

        #region "Methods"

        private void RevokePermissionsForApp(string appAlias)
        {
            IParameter appAliasParameter = Application.SqlHelper.CreateParameter("@AppAlias", appAlias);
            Application.SqlHelper.ExecuteNonQuery(REVOKE_SQL, new IParameter[] { appAliasParameter });
        }

        private string GetAppNameFromXml(XmlNode xmlData)
        {
            return xmlData.Attributes["appName"].Value;
        }
        #endregion
    }
}
