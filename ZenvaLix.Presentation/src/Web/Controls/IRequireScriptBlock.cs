/*
 * Contract for an object that returns a script block as a string.
 */
namespace ZenvaLix.Presentation.Web.Controls
{
    public interface IRequireScriptBlock
    {
        string GetScript();
    }
}
