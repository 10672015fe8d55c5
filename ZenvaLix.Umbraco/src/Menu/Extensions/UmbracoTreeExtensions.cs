/*
 * Builds icon paths and JavaScript statements that load a page into the back office's right frame.
 * The generated statements read the browser variables id, parentId or url, so the JavaScript
 * function they are placed in must declare parameters with exactly those names.
 */
using ZenvaLix.Extensions;
using ZenvaLix.Umbraco.Menu;
using ZenvaLix.Umbraco.Web;

namespace ZenvaLix.Umbraco.Menu.Extensions
{
	public static class UmbracoTreeExtensions
	{
		public static string GetIconUrl(this UmbracoTree target, string icon)
		{
			return "../../zenvaLix/images/ui/{0}".FormatWith(icon);
		}

		public static string GetFrameUrl(this UmbracoTree target, string localUrl)
		{
			var webPath = new WebPath();
			return string.Format("parent.right.document.location.href = '{0}';", webPath.ResolveUrl(localUrl));
		}

		public static string GetFrameUrlWithIdAndParent(this UmbracoTree target, string localUrl)
		{
			var webPath = new WebPath();
			// The example "/x.aspx" yields parent.right.document.location.href = '<resolved
			// /x.aspx>?id=' + id + '&parent=' + parentId;
			return string.Format("parent.right.document.location.href = '{0}?id=' + id + '&parent=' + parentId;",
				webPath.ResolveUrl(localUrl));
		}

		public static string GetFrameUrlWithId(this UmbracoTree target, string localUrl)
		{
			var webPath = new WebPath();
			return string.Format("parent.right.document.location.href = '{0}?id=' + id;",
				webPath.ResolveUrl(localUrl));
		}

		public static string CreateFrameUrl(this UmbracoTree target)
		{
			return string.Format("parent.right.document.location.href = url;");
		}

	}
}
