/*
 * Extension methods that add a script tag or a stylesheet link to a page through its
 * ClientScriptManager. The URL is the ZenvaLix root, then the "scripts/" or "css/" folder, then
 * the given file name.
 */
using System.Web.UI;

namespace ZenvaLix.Presentation.Web.Controls.Extensions
{
    public static class ClientScriptManagerExtensions
    {
        /// <summary>
        /// The script name is both the registration key and the file name, so a second call with
        /// the same name under the manager's type adds nothing; for example, "a.js" gives src =
        /// root + "scripts/a.js".
        /// </summary>
        public static void RegisterJs(this ClientScriptManager clientScriptManager, string scriptName)
        {
            clientScriptManager.RegisterClientScriptBlock(clientScriptManager.GetType(), scriptName,
                                                     string.Format("<script src=\"{0}\"></script>",
                                                                   ZenvaLixUtility.GetZenvaLixRoot() + "scripts/" + scriptName));
        }
        /// <summary>
        /// The link tag goes through RegisterClientScriptBlock, keyed by cssName, so a stylesheet
        /// is added at most once per name, in the same block area as the scripts.
        /// </summary>
        public static void RegisterCss(this ClientScriptManager clientScriptManager, string cssName)
        {
            clientScriptManager.RegisterClientScriptBlock(clientScriptManager.GetType(), cssName,
                                                     string.Format("<link href=\"{0}\" rel=\"stylesheet\" type=\"text/css\" />",
                                                                   ZenvaLixUtility.GetZenvaLixRoot() + "css/"+cssName));
        }
    }
}
