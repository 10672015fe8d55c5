using System.Web.UI;
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;

namespace ZenvaLix.Presentation.UI
{
	/// <summary>
	/// Base of the create dialogs: once the entity is created, the content frame opens its edit page,
	/// the tree reloads the node and the dialog closes.
	/// </summary>
	public abstract class CreateEntityUserControl : UserControl
	{
		protected ITextSanitizer TextSanitizer
		{
			get { return ObjectFactory.Instance.Resolve<ITextSanitizer>(); }
		}

		/// <summary>
		/// The key "refresh" per control type: a second call in the same request adds nothing.
		/// </summary>
		protected void BuildAndRegisterCreatedScript(string redirectUrl)
		{
			var javaScriptFactory = ObjectFactory.Instance.Resolve<IJavaScriptFactory>();
			var script = javaScriptFactory.CreateJavascript(
				javaScriptFactory.ContentFrameFunction(redirectUrl),
				javaScriptFactory.ChildNodeAddedFunction(),
				javaScriptFactory.CloseModalWindowFunction());

			Page.ClientScript.RegisterClientScriptBlock(GetType(), "refresh", script);
		}
	}
}
