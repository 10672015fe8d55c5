/*
 * Package action that registers a backoffice application from the action's XML attributes on
 * install and, on undo, removes it along with its user permissions and trees. Execute and Undo
 * both read the alias from the action node, so the XML given to undo must carry the same appAlias
 * as at install.
 */
using System;
using System.Xml;
using umbraco.BusinessLogic;
using umbraco.DataLayer;
using umbraco.interfaces;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using Application=umbraco.BusinessLogic.Application;
using ZenvaLix.Installer;
using System.Linq.Expressions;

namespace ZenvaLix.Umbraco.Installer.PackageActions
{
    public class AddApplicationCustom : IPackageAction
    {
    	private const string REVOKE_SQL = "DELETE umbracoUser2app FROM umbracoUser2app WHERE umbracoUser2App.app = @AppAlias";

        #region IPackageAction Members

        /// <summary>
        /// If appName, appAlias or appIcon is missing, Attributes[...] is null and this method
        /// throws, because unlike Undo it catches nothing.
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
            try
            {
            	// Grants and trees are cleared before the application record itself is deleted.
            	var appAlias = xmlData.Attributes["appAlias"].Value;
            	RevokePermissionsForApp(appAlias);

            	ApplicationTree[] trees = ApplicationTree.getApplicationTree(appAlias);
            	
				foreach (ApplicationTree tree in trees)
            	{
            		tree.Delete();
            	}

				Application.getByAlias(appAlias).Delete();

                return true;
            }
            catch (Exception ex)
            {
                // Failures are logged and reported as false rather than rethrown.
                Log.Add(LogTypes.Error, -1, ex.Message + "\n" + ex.TargetSite + "\n" + ex.StackTrace);
                return false;
            }
        }

        public string Alias()
        {
            return "addApplicationCustom";
        }

		private void RevokePermissionsForApp(string appAlias)
		{
			IParameter appAliasParameter = Application.SqlHelper.CreateParameter("@AppAlias", appAlias);
			Application.SqlHelper.ExecuteNonQuery(REVOKE_SQL, appAliasParameter);
		}

        private string GetAppNameFromXml(XmlNode xmlData)
        {
            return xmlData.Attributes["appName"].Value;
        }

        public XmlNode SampleXml()
        {
            string sample = string.Format("<Action runat=\"install\" undo=\"false\" alias=\"{0}\" appName=\"zenvaLix\" appAlias=\"zenvaLix\" appIcon=\"zenvalix.gif\"/>", Alias());
            return helper.parseStringToXmlNode(sample);
        }

        #endregion
    }
}
