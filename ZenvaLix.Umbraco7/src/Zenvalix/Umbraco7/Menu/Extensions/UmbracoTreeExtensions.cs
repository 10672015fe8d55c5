/*
 * Builds JavaScript snippets and icon paths for trees; none of the methods reads the tree it
 * extends. Each Frame method joins RightWindow's fragment, which ends in rightWindowLocation.href,
 * with an assignment, so the script navigates the right-hand content area. GetFrameUrlWithId and
 * GetFrameUrlWithIdAndParent expect script variables id and parentId in scope, and CreateFrameUrl
 * expects url.
 */
using ZenvaLix.Extensions;
using ZenvaLix.Umbraco7.Web;

namespace ZenvaLix.Umbraco7.Menu.Extensions
{
    public static class UmbracoTreeExtensions
    {
        public static string GetIconUrl(this UmbracoTree target, string icon)
        {
            // A relative path; the icon name is appended as given, so icon.png gives
            // ../../Zenvalix/images/ui/icon.png.
            return StringExtensions.FormatWith("../../Zenvalix/images/ui/{0}", icon);
        }

        public static string GetFrameUrl(this UmbracoTree target, string localUrl)
        {
            return string.Format("{0} = '{1}';", RightWindow(), new WebPath().ResolveUrl(localUrl));
        }

        public static string GetFrameUrlWithIdAndParent(this UmbracoTree target, string localUrl)
        {
            return string.Format("{0} = '{1}?id=' + id + '&parent=' + parentId;", RightWindow(), new WebPath().ResolveUrl(localUrl));
        }

        public static string GetFrameUrlWithId(this UmbracoTree target, string localUrl)
        {
            // With local URL /a.aspx the snippet ends rightWindowLocation.href = 'R?id=' + id;
            // where R is the resolved URL.
            return string.Format("{0} = '{1}?id=' + id;", RightWindow(), new WebPath().ResolveUrl(localUrl));
        }

        public static string CreateFrameUrl(this UmbracoTree target)
        {
            return string.Format("{0} = url;", RightWindow());
        }

        /// <summary>
        /// Picks the location object to assign. With no 'right' frame in the top window it uses
        /// UmbClientMgr's fake frame; otherwise it uses that frame's location, falling back to its
        /// contentWindow.location.
        /// </summary>
        private static string RightWindow()
        {
            // The returned text is only valid script once a caller appends ' = ...;' after the
            // trailing href.
            return @"
                        var rightWindowLocation = {};
                        if(!window.top.frames['right']){
                            rightWindowLocation = window.top.UmbClientMgr.getFakeFrame();
                        }else{
                            rightWindowLocation = window.top.frames['right'].location;
							if(!rightWindowLocation){
								rightWindowLocation = window.top.frames['right'].contentWindow.location;   
							}                            
                        }
                        rightWindowLocation.href";
        }
    }
}
