using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using umbraco;
using umbraco.cms.businesslogic.web;
using umbraco.cms.businesslogic;

namespace zenvaLix_Store.install
{
    public class Install : System.Web.UI.UserControl
    {
        public string PackageInstallPath
        {
            get
            {
                return Request.QueryString["dir"];
            }
        }

        #region Page_Load

        protected void Page_Load(object sender, EventArgs e)
        {
            //1: Read the Package.xml and get the root node of the store.
            var packageXml = XDocument.Load(PackageXmlPath);
            var rootNodeNameFromPackage = GetStoreRootFromPackage(packageXml);
            //2: Find the root node of the store in Umbraco.
            var storeRootFromUmbraco = GetStoreRootFromUmbraco(rootNodeNameFromPackage);
            
            //3: for each node in the store, check its template. If the templateAlias is the same as the document name, set the template to be this template. 
            SetTemplate(storeRootFromUmbraco);

            //We are finished, Now redirect to the finished message.
            Response.Redirect(string.Format("installer.aspx?installing=finished&dir={0}&pId={1}", Request.QueryString["dir"], Request.QueryString["pId"]));
        }

        #region private methods

        private void SetTemplate(Document doc)
        {
            if (doc.Text == "Emails") return;
                //Find the Template to use
                doc.Template = GetTemplateByContentName(doc).Id;
                doc.Save();
                foreach (var child in doc.Children)
                    SetTemplate(child);
            
        }

        private umbraco.cms.businesslogic.template.Template GetTemplateByContentName(Document storeRootFromUmbraco)
        {
            return umbraco.cms.businesslogic.template.Template.GetByAlias(storeRootFromUmbraco.Text) ?? umbraco.cms.businesslogic.template.Template.GetByAlias("zenvaLix"); 
        }

        private string GetStoreRootFromPackage(XDocument packageXml)
        {
            var docSet = from node in packageXml.Descendants("DocumentSet") select node;
            var secondLevelNodes = docSet.Elements("node");

            return secondLevelNodes.Attributes("nodeName").Single().Value;
        }
        #endregion



        #endregion


        protected string PackageXmlPath
        {
            get
            {
                return string.Concat(PackageInstallPath, @"\package.xml").Replace(@"\\", @"\");
            }
        }

        public Document GetStoreRootFromUmbraco(string rootNodeNameFromPackage)
        {
            var rootNodes = Document.GetRootDocuments();

            foreach (var rootNode in rootNodes)
            {
                if (rootNode.Text == rootNodeNameFromPackage)
                    return rootNode;
                else continue;
            }
            //If we havnt found it then return null
            return null;
        }
    }
}
