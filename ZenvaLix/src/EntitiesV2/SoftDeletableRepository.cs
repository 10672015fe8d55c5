/*
 * Repository for entities with a Deleted flag that hides deleted rows from both Select methods
 * unless IncludeAll is true. Single and SingleOrDefault inherit the filter because they call
 * Select, whereas both Get overloads query the session directly and return deleted rows too.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace ZenvaLix.EntitiesV2
{
    public class SoftDeletableRepository<TDeletableEntity> : Repository<TDeletableEntity>, ISoftDeletableRepository<TDeletableEntity>
        where TDeletableEntity : class, ISoftDeletableEntity
    {
        internal readonly Expression<Func<TDeletableEntity, bool>> _deleteFilter = x => !x.Deleted;

        public SoftDeletableRepository(ISessionProvider sessionProvider) : base(sessionProvider)
        {
        }

        /// <summary>
        /// Defaults to false, so deleted rows stay hidden until this is set.
        /// </summary>
        public bool IncludeAll { get; set; }

        public override IQueryable<TDeletableEntity> Select()
        {
            if (!IncludeAll)
            {
                return base.Select().Where(_deleteFilter);
            }
            return base.Select();
        }

        public override IQueryable<TDeletableEntity> Select(Expression<Func<TDeletableEntity, bool>> expression)
        {
            if (!IncludeAll)
            {
                return base.Select(expression).Where(_deleteFilter);
            }
            return base.Select(expression);
        }

        public override void DeleteMany(Expression<Func<TDeletableEntity, bool>> expression)
        {
            // With IncludeAll false, only rows not yet deleted are selected and passed to the
            // inherited Delete.
            Delete(Select(expression));
        }
    }
}
