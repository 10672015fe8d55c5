using System.Web.UI.WebControls;

namespace ZenvaLix.Presentation.Web.Controls
{
    /// <summary>
    /// This class is never outputted to the end user, but is merely a placeholder for an actual image button.
    /// The placeholder is added to an Edit form when prompting the user to save something. The placeholder 
    /// is replaces with the actual control internally in the framework.
    /// </summary>
    public class SaveButtonPlaceholder : ImageButton
    {

    }
}
