/*
 * Declares one operation that updates modified-audit data on an IAuditModifiedEntity.
 */
namespace ZenvaLix.EntitiesV2.Revisions
{
    public interface IUpdateAuditModifiedData
    {
        void Update(IAuditModifiedEntity entity);
    }
}
