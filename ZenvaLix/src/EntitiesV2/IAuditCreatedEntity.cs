using System;

namespace ZenvaLix.EntitiesV2
{
    /// <summary>
    /// Created aduting interface - ensures that entities have created
    /// aduting capabilities.
    /// 
    /// The fields are updated by the AuditEventListener.
    /// </summary>
    public interface IAuditCreatedEntity : IEntity
    {
        /// <summary>
        /// Set by the audit listener, not by callers.
        /// </summary>
        DateTime CreatedOn { get; set; }
        string CreatedBy { get; set; }
    }
}
