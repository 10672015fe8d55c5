/*
 * Supplies the context-menu action that downloads a category's products as a file. JsSource
 * returns a script that defines exportProductFromCategory. That function sends an asynchronous GET
 * to the synchronization export endpoint on the current host and saves the response through a
 * temporary link. JsFunctionName calls it with no argument, so the category id comes from the tree
 * node the menu was opened on.
 */
using System.Text;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco7.Menu.Actions
{
    public class CategoryExportAction : AbstractAction, IAction
    {
        private static readonly CategoryExportAction instance = new CategoryExportAction();

        public static CategoryExportAction Instance
        {
            get { return instance; }
        }

        private CategoryExportAction()
        {
        }

        public char Letter
        {
            get { return 'é'; }
        }

        public string Icon
        {
            get { return "page-down"; }
        }

        public string Alias
        {
            get
            {
                return "Export products";
            }
        }

        public string JsFunctionName
        {
            get { return "exportProductFromCategory()"; }
        }

        public string JsSource
        {
            get
            {
                var result = new StringBuilder();

                // The optional parameter lets other script pass a category id directly; the menu
                // call leaves it empty.
                result.AppendLine("function exportProductFromCategory(categoryId){");
                result.AppendLine("var req = new XMLHttpRequest();");

                result.AppendLine("if(!categoryId)");
                // Runs only when no id was passed. The tree node id carries a Category_ prefix, so
                // Category_12 becomes 12.
                result.AppendLine("categoryId = UmbClientMgr.mainTree().getActionNode().nodeId.replace('Category_','');");

                // A protocol-relative URL keeps the page's own scheme; with id 12 the request goes
                // to //host/Zenvalixapi/Synchronization/exportProductForCategory?categoryId=12.
                result.AppendLine("var url = '//' + window.location.hostname + '/Zenvalixapi/Synchronization/exportProductForCategory?categoryId=' + categoryId;");

                result.AppendLine("req.open('GET', url, true);");
                // Reading the body as a blob is what lets it be turned into an object URL for the
                // download link.
                result.AppendLine("req.responseType = 'blob'");
                result.AppendLine("req.onload = function (event) {");
                result.AppendLine("var blob = req.response;");
                result.AppendLine("var a = document.createElement('a');");
                result.AppendLine("a.href=window.URL.createObjectURL(blob, {type: 'text/csv'});");
                result.AppendLine("var responseHeaderContendDisposition = req.getResponseHeader('Content-Disposition')");
                // Takes the text after the last filename=, so attachment; filename=products.csv
                // gives products.csv.
                result.AppendLine("var filename = responseHeaderContendDisposition.split('filename=').pop();");
                result.AppendLine("a.download=filename;");
                // Clicking the generated anchor with a download attribute saves the file under
                // that name instead of navigating.
                result.AppendLine("a.click();");
                result.AppendLine("};");

                result.AppendLine("req.send();");

                result.AppendLine("}");



                return result.ToString();
            }
        }
    }
}
