/*
 * Shows a remote page inside an iframe and picks the address by whether the
 * BelvoTra.ApiKey.Account app setting holds a key. With no key, the URL is the no-key address as
 * built by UrlHelper. With a key, it is the has-key address plus the key as the accountkey query
 * parameter.
 */
using System;
using System.Configuration;
using ZenvaLix.EntitiesV2;
using ZenvaLix.BelvoTra.Reporting.Helpers;

namespace ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra
{
    public class BelvoTra : System.Web.UI.UserControl, INamed
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string key = getKeyFromWebConfig();

            // A key made only of spaces counts as missing, the same as an absent setting.
            if (string.IsNullOrWhiteSpace(key))
            {
                renderNoKeyDisplay();
                return;
            }

            renderKeyDisplay(key);
        }

        private string getKeyFromWebConfig()
        {
            return ConfigurationManager.AppSettings["BelvoTra.ApiKey.Account"];
        }

        private void renderNoKeyDisplay()
        {
            renderFrame(UrlHelper.AddAccountInfoAndCallbackParamsToUrl(Constants.Urls.Remote.NoApiKey));
        }

        private void renderKeyDisplay(string key)
        {
            renderFrame(Constants.Urls.Remote.HasApiKey + "?accountkey=" + key);
        }

        private void renderFrame(string url)
        {
            var literal = new System.Web.UI.WebControls.Literal()
                {
                    Text = string.Format("<iframe src=\"{0}\" width=\"99%\" height=\"99%\"></iframe>", url)
                };
            // Inserted at index 0 so the frame comes before any controls already in the
            // collection.
            this.Controls.AddAt(0, literal);
        }

        public string Name
        {
            get { return "BelvoTra"; }
            // Setter ignores assignments; Name always reads "BelvoTra".
            set { }
        }
    }
}
