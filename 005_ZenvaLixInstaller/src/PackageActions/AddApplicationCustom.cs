/*
 * Package action that creates a backoffice application from the appName, appAlias and appIcon
 * attributes of the action's XML. On undo it removes the permission rows for the alias, then each
 * tree of the application, then the application itself.
 */
using System;

using umbraco.BusinessLogic;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;
using umbraco.DataLayer;
using System.Xml;

namespace ZenvaLix.Installer.PackageActions {
    /// <summary>
    /// Adds a custom application section.
    /// On undo the section's permissions, trees and the application itself are removed.
    /// </summary>
    public class AddApplicationCustom : IPackageAction
    {
        /// <summary>
        /// Removes every user's access row for the given alias; the alias is bound as a parameter
        /// rather than spliced into the SQL text.
        /// </summary>
        private const string REVOKE_SQL = @"DELETE umbracoUser2app FROM umbracoUser2app WHERE umbracoUser2App.app = @AppAlias";

        public bool Execute(string packageName, XmlNode xmlData)
        {
            // A missing attribute makes the indexer return null, so .Value throws, and Execute has
            // no catch to stop the exception leaving the method.
            var appName = xmlData.Attributes[ "appName" ].Value;
            var appAlias = xmlData.Attributes[ "appAlias" ].Value;
            var appIcon = xmlData.Attributes[ "appIcon" ].Value;

            Application.MakeNew( appName, appAlias, appIcon );

            return true;
        }

        public bool Undo( string packageName, XmlNode xmlData ) {
            // The steps run in a fixed order: permissions, then trees, then the application. A
            // failure part-way leaves the later steps undone, and it is logged and reported as
            // false.
            try {
                var appAlias = xmlData.Attributes[ "appAlias" ].Value;
                RevokePermissionsForApp( appAlias );

                var trees = ApplicationTree.getApplicationTree( appAlias );
                foreach (var tree in trees) {
                    tree.Delete();
                }

                Application.getByAlias( appAlias ).Delete();

                return true;

            } catch (Exception ex) {
                Log.Add( LogTypes.Error, -1, ex.Message + "\n" + ex.TargetSite + "\n" + ex.StackTrace );
                return false;
            }
        }

        public string Alias()
        {
            return "addApplicationCustom";
        }

        private void RevokePermissionsForApp( string appAlias ) {
            IParameter aliasParameter = Application.SqlHelper.CreateParameter( "@AppAlias", appAlias );
            Application.SqlHelper.ExecuteNonQuery( REVOKE_SQL, new IParameter[] { aliasParameter } );
        }

        private string GetAppNameFromXml( XmlNode xmlData ) {
            return xmlData.Attributes[ "appName" ].Value;
        }

        public System.Xml.XmlNode SampleXml()
        {
            var sample = string.Format( "<Action runat=\"install\" undo=\"false\" alias=\"{0}\" appName=\"zenvaLix\" appAlias=\"zenvaLix\" appIcon=\"zenvalix.gif\"/>", Alias() );
            return helper.parseStringToXmlNode( sample );
        }
    }
}
