/*
 * Stamps an audit entity with the current local time and the current user name, taken through a
 * virtual method that subclasses can override.
 */
using ZenvaLix.Security;

namespace ZenvaLix.EntitiesV2.Revisions.Impl
{
    public class UpdateAuditModifiedData : IUpdateAuditModifiedData
    {
        private readonly IUserService _userService;
        public UpdateAuditModifiedData(IUserService userService)
        {
            _userService = userService;
        }

        public void Update(IAuditModifiedEntity entity)
        {
            entity.ModifiedOn = System.DateTime.Now;
            entity.ModifiedBy = GetCurrentUsername();
        }

        /// <summary>
        /// Virtual so a subclass can supply a user name without the user service.
        /// </summary>
        protected virtual string GetCurrentUsername()
        {
            return _userService.GetCurrentUserName();
        }
    }
}
