/*
 * Contract for an element that carries a settable icon string and a settable text string.
 */
using System.Web;

namespace ZenvaLix.Presentation.Web.Controls
{
    public interface IIcon
    {
        string Icon { get; set; }
        string Text { get; set; }
    }
}
