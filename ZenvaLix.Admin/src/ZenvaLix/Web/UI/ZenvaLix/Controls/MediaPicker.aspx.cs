/*
 * An empty page deriving from ProtectedPage; its load handler does no work.
 */
namespace ZenvaLix.Web.UI.ZenvaLix.Controls
{
    using System;
    using global::ZenvaLix.Presentation.Web.Pages;

    public class MediaPicker : ProtectedPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
