/*
 * Defines the Umbraco tree menu action that opens the product sorting dialog. One shared instance
 * is exposed through Instance. Its JsSource builds the sortProducts() function that JsFunctionName
 * refers to.
 */
using System.Text;

using ZenvaLix.Content;
using ZenvaLix.Infrastructure;
using ZenvaLix.Presentation;
using ZenvaLix.Presentation.Web;
using ZenvaLix.Security;
using ZenvaLix.Extensions;
using umbraco.interfaces;

namespace ZenvaLix.Umbraco7.Menu.Actions {
    public class ProductSortAction : AbstractSortAction, IAction
    {
        private ProductSortAction() { }

        public static ProductSortAction Instance
        {
            get { return instance; }
        }

        #region IAction Members

        public string Alias
        {
            get { return "Sort products"; }
        }

        public string JsFunctionName
        {
            get { return "sortProducts()"; }
        }

        public string JsSource
        {
            get
            {
                return GetJsSource4_1();
            }
        }

        public char Letter
        {
            get { return 'ú'; }
        }

        #endregion

        string GetJsSource4_1()
        {
			// The sort page URL is resolved through the IUrlResolver from ObjectFactory each time
			// JsSource is read.
			var url = ObjectFactory.Instance.Resolve<IUrlResolver>().ResolveUrl("/catalog/SortProducts.aspx");
			
			var javaScriptFunction = new StringBuilder();
            javaScriptFunction.AppendLine("function sortProducts(){");
            // The generated script opens the page in a 600 by 450 modal window and passes the
            // selected tree node's id as the id query parameter.
            javaScriptFunction.AppendLine("UmbClientMgr.openModalWindow('{0}?id=' + UmbClientMgr.mainTree().getActionNode().nodeId, 'Sort',true,600,450);".FormatWith(url));
            javaScriptFunction.AppendLine("}");
            return javaScriptFunction.ToString();

        }

        /// <summary>
        /// Created during type initialization, and the private constructor keeps this the only
        /// instance.
        /// </summary>
        private static readonly ProductSortAction instance = new ProductSortAction();
    }
}
