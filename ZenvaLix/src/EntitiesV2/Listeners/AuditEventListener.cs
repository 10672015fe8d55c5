/*
 * This NHibernate listener runs before inserts and updates and stamps audit fields with the
 * current local time and user name. Each value goes into the event's state array, matched by
 * property name, and onto the entity object as well. An insert stamps both created and modified
 * fields, and fails if there is no current user. An update stamps only the modified fields. The
 * test subclass replaces the user lookup with a fixed name.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NHibernate.Event;
using NHibernate.Persister.Entity;
using ZenvaLix.Security;

namespace ZenvaLix.EntitiesV2.Listeners
{
    public class AuditEventListener : IPreInsertEventListener, IPreUpdateEventListener
    {
        public IUserService UserService { get; set; }

        public AuditEventListener(IUserService userService)
        {
            UserService = userService;
        }

        #region IPre*EventListener implementation
        public bool OnPreInsert(PreInsertEvent @event)
        {
            ApplyPreInsertInformation(@event);
            // Returning false lets NHibernate go on with the insert; true would cancel it.
            return false;
        }

        public bool OnPreUpdate(PreUpdateEvent @event)
        {
            ApplyPreUpdateInformation(@event);
            return false;
        }

        /// <summary>
        /// The async variants do the same synchronous work and wrap the result in a completed task.
        /// </summary>
        public Task<bool> OnPreInsertAsync(PreInsertEvent @event, CancellationToken cancellationToken)
        {
            return Task.FromResult(OnPreInsert(@event));
        }

        public Task<bool> OnPreUpdateAsync(PreUpdateEvent @event, CancellationToken cancellationToken)
        {
            return Task.FromResult(OnPreUpdate(@event));
        }

        #endregion

        void ApplyPreInsertInformation(PreInsertEvent @event)
        {
            var auditEntity = @event.Entity as IAuditCreatedEntity;
            var modifiedEntity = @event.Entity as IAuditModifiedEntity;

            // One timestamp is taken for both created and modified fields, so they are identical
            // on a new row.
            DateTime now = DateTime.Now;
            var currentUser = GetCurrentUser();

            // Inserting an audited entity fails outright without a current user; the update path has no such check.
            if (currentUser == null && (auditEntity != null || modifiedEntity != null))
            {
                throw new InvalidOperationException("Could not find current user.");
            }

            if (auditEntity != null)
            {
                // The state array holds the values NHibernate writes. The entity is also set so
                // the object in memory matches the row.
                Set(@event.Persister, @event.State, "CreatedOn", now);
                Set(@event.Persister, @event.State, "CreatedBy", currentUser);
                auditEntity.CreatedOn = now;
                auditEntity.CreatedBy = currentUser;
            }

            if (modifiedEntity != null)
            {
                Set(@event.Persister, @event.State, "ModifiedOn", now);
                Set(@event.Persister, @event.State, "ModifiedBy", currentUser);
                modifiedEntity.ModifiedOn = now;
                modifiedEntity.ModifiedBy = currentUser;
            }
        }

        void ApplyPreUpdateInformation(PreUpdateEvent @event)
        {
            var modifiedEntity = @event.Entity as IAuditModifiedEntity;
            if (modifiedEntity != null)
            {
                DateTime now = DateTime.Now;
                // No null check here, so a missing user is written as null to ModifiedBy.
                var currentUser = GetCurrentUser();

                Set(@event.Persister, @event.State, "ModifiedOn", now);
                Set(@event.Persister, @event.State, "ModifiedBy", currentUser);
                modifiedEntity.ModifiedOn = now;
                modifiedEntity.ModifiedBy = currentUser;
            }
        }

        /// <summary>
        /// Virtual so subclasses can supply the user name without an IUserService.
        /// </summary>
        protected virtual string GetCurrentUser()
        {
            return UserService.GetCurrentUserName();
        }

        internal void Set(IEntityPersister persister, object[] state, string propertyName, object value)
        {
            // PropertyNames lines up with the state array by index. A property the persister does
            // not map gives -1 and is skipped without error.
            var index = Array.IndexOf(persister.PropertyNames, propertyName);
            if (index == -1)
            {
                return;
            }

            state[index] = value;
        }
    }

    /// <summary>
    /// Passes no user service. The overridden GetCurrentUser never reads UserService, so every
    /// stamp uses "TestUser".
    /// </summary>
    public class TestableAuditEventListener : AuditEventListener
    {
        public TestableAuditEventListener()
            : base(null)
        {
        }

        protected override string GetCurrentUser()
        {
            return "TestUser";
        }
    }

}
