using ZenvaLix.EntitiesV2;
using ZenvaLix.Runtime;

namespace ZenvaLix.Marketing.Targets
{
    /// <summary>
    /// A target may be enabled for display, for apply, or for both.
    /// </summary>
    public interface ITarget : IEntity
    {
        /// <summary>
        /// Targets apply on load. For instances, show campaigns items, whose targets resolve to true, when the page load. 
        /// </summary>
        bool EnabledForDisplay { get; set; }
        /// <summary>
        /// Targets apply when an event happens. For instance apply Order Selection campaign items, whose
        /// targets resolve to true when the order is completed.
        /// </summary>
        bool EnabledForApply { get; set; }
    }
}
