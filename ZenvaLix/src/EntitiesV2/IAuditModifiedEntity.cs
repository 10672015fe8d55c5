using System;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Modified aduting interface - ensures that entities have modified
    /// aduting capabilities.
    /// 
    /// The fields are updated by the AuditEventListener.
    /// </summary>
    public interface IAuditModifiedEntity : IEntity
    {
        /// <summary>
        /// Maintained by the audit listener when the entity is saved.
        /// </summary>
        string ModifiedBy { get; set; }
        DateTime ModifiedOn { get; set; }
    }
}
