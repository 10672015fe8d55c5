/*
 * Switches the active search provider folder under ~/umbraco/Zenvalix/Apps by moving directories
 * to and from names with a .disabled suffix. When an ElasticSearch folder exists, the disabled
 * ElasticSearch copy is moved onto it and Lucene is moved to Lucene.disabled. In every case a
 * conditional move from Lucene to Lucene.disabled follows. Undo throws NotImplementedException.
 */
using System.IO;
using System.Web.Hosting;
using System.Xml;
using umbraco.cms.businesslogic.packager.standardPackageActions;
using umbraco.interfaces;
using ZenvaLix.Installer;

namespace ZenvaLix.Umbraco7.Installer.PackageActions
{
    public class EnableActiveSearchProvider : IPackageAction
    {
        public bool Execute(string packageName, XmlNode xmlData)
        {
            const string publicPath = "~/umbraco/Zenvalix/Apps";

            if (Directory.Exists(HostingEnvironment.MapPath(publicPath + "/Zenvalix.Search.ElasticSearch")))
            {
                new DirectoryMoverIfTargetExist(new DirectoryInfo(HostingEnvironment.MapPath(publicPath + "/Zenvalix.Search.ElasticSearch.disabled")), new DirectoryInfo(HostingEnvironment.MapPath(publicPath + "/Zenvalix.Search.ElasticSearch"))).Move();
                new DirectoryMover(new DirectoryInfo(HostingEnvironment.MapPath(publicPath + "/Zenvalix.Search.Lucene")), new DirectoryInfo(HostingEnvironment.MapPath(publicPath + "/Zenvalix.Search.Lucene.disabled")), true).Move();
            }

            // Runs whether or not the ElasticSearch branch above was taken.
            new DirectoryMoverIfTargetExist(new DirectoryInfo(HostingEnvironment.MapPath(publicPath + "/Zenvalix.Search.Lucene")), new DirectoryInfo(HostingEnvironment.MapPath(publicPath + "/Zenvalix.Search.Lucene.disabled"))).Move();

            return true;
        }

        public string Alias()
        {
            return "EnableActiveSearchProvider";
        }

        public bool Undo(string packageName, XmlNode xmlData)
        {
            throw new System.NotImplementedException();
        }

        public XmlNode SampleXml()
        {
            return helper.parseStringToXmlNode(string.Format(@"<Action runat=""install"" undo=""false"" alias=""{0}"" />", Alias()));
        }
    }
}
