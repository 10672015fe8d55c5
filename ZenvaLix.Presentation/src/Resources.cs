/*
 * Supplies admin menu icon URLs through static properties nested as Resources.Images.Menu. Each
 * one appends a fixed path under the images folder to the root that
 * ZenvaLixUtility.GetZenvaLixRoot takes from the request path, so the result depends on the URL of
 * the request being served. TabViewBuilder uses Delete for its delete buttons.
 */
using ZenvaLix.Presentation.Web;

namespace ZenvaLix.Presentation
{
	public class Resources
	{
		public struct Images
		{
			public struct Menu
			{
				/// <summary>
				/// Each getter calls GetZenvaLixRoot on every read, so it needs a live HttpContext;
				/// outside the admin path the root is empty and the URL becomes relative.
				/// </summary>
				public static string AddText { get { return string.Format("{0}images/ui/textfield_add.png",ZenvaLixUtility.GetZenvaLixRoot()); } }
				public static string Create { get { return string.Format("{0}images/ui/add.png", ZenvaLixUtility.GetZenvaLixRoot()); } }
				/// <summary>
				/// Currency and Export sit directly under images/ instead of images/ui/, so moving
				/// the ui folder does not change their URLs.
				/// </summary>
				public static string Currency { get { return string.Format("{0}images/price.png", ZenvaLixUtility.GetZenvaLixRoot()); } }
				public static string Delete { get { return string.Format("{0}images/ui/delete.png", ZenvaLixUtility.GetZenvaLixRoot()); } }
				public static string Properties { get { return string.Format("{0}images/ui/propertiesnew.gif", ZenvaLixUtility.GetZenvaLixRoot()); } }
				public static string Save { get { return string.Format("{0}images/ui/save.gif", ZenvaLixUtility.GetZenvaLixRoot()); } }
				public static string Relation { get { return string.Format("{0}images/ui/product_relation.png", ZenvaLixUtility.GetZenvaLixRoot()); } }

				public static string Sort { get { return string.Format("{0}images/ui/Sort.png", ZenvaLixUtility.GetZenvaLixRoot()); } }
				public static string FolderMove { get { return string.Format("{0}images/ui/folder_go.png", ZenvaLixUtility.GetZenvaLixRoot()); } }
				public static string Export { get { return string.Format("{0}images/expand.png", ZenvaLixUtility.GetZenvaLixRoot()); } }
			}
		}
	}
}
