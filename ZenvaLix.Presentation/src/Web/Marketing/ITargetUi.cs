/*
 * Adds separate enable flags for display and for apply to a configurable target UI.
 */
namespace ZenvaLix.Presentation.Web.Marketing
{
    public interface ITargetUi : IConfigurable
    {
         bool EnabledForDisplay { get; set; }
         bool EnabledForApply { get; set; }
    }
}
