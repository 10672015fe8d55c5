/*
 * Adapts Umbraco's member, member group and member type services to the shop's member interface.
 * The services come from Umbraco's static Current locator when the instance is created. Groups and
 * types are projected into shop objects whose Ids are the Umbraco integer Ids in string form. The
 * current member is found through ASP.NET Membership and then looked up again in Umbraco by user
 * name. Each member returned passes through one mapping method that copies e-mail, Id and login
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Security;
using Umbraco.Core.Composing;
using Umbraco.Core.Services;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Security;

namespace ZenvaLix.Umbraco8.Security
{
    public class MemberService : ZenvaLix.Security.IMemberService
    {
        /// <summary>
        /// Field initializers read Current.Services, so Umbraco's services must already be
        /// available when this class is constructed.
        /// </summary>
        private readonly global::Umbraco.Core.Services.IMemberService _memberService = Current.Services.MemberService; 
        private readonly IMemberGroupService _memberGroupService = Current.Services.MemberGroupService;
        private readonly IMemberTypeService _memberTypeService = Current.Services.MemberTypeService;

        /// <summary>
        /// Used only by MakeNew, to record a NotSupportedException thrown while the password is
        /// saved.
        /// </summary>
        [Mandatory]
        public ILoggingService LoggingService { get; set; }

        public virtual IList<MemberGroup> GetMemberGroups()
        {
            // Ids become strings, so group Id 1042 becomes MemberGroupId "1042". MakeNew relies on
            // this format when it matches a group back by Id.
            return _memberGroupService.GetAll().Select(x => new MemberGroup(x.Id.ToString(), x.Name)).ToList();
        }

        public virtual IList<MemberType> GetMemberTypes()
        {
            return _memberTypeService.GetAll().Select(x => new MemberType(x.Id.ToString(), x.Name)).ToList();
        }

        public virtual bool IsLoggedIn()
        {
            // Passing true to GetUser also marks the user as online with a fresh activity time. A
            // null result means no one is logged in.
            var currentMember = Membership.GetUser(true);
            return currentMember != null && currentMember.IsOnline;
        }

        public virtual bool IsMember(string emailAddress)
        {
            return _memberService.Exists(emailAddress);
        }

        public virtual Member GetCurrentMember()
        {
            var currentUmbracoMember = Membership.GetUser(true);
            // With no logged-in Membership user there is no member to map, so null is returned.
            if (currentUmbracoMember == null)
                return null;

            var umbracoMember = _memberService.GetByUsername(currentUmbracoMember.UserName);
            return MapUmbracoMemberToZenvalixMember(umbracoMember);
        }

        public virtual Member GetMemberFromEmail(string email)
        {
            var umbracoMember = _memberService.GetByEmail(email);
            return MapUmbracoMemberToZenvalixMember(umbracoMember);
        }

        public virtual Member GetMemberFromLoginName(string loginName)
        {
            var umbracoMember = _memberService.GetByUsername(loginName);
            return MapUmbracoMemberToZenvalixMember(umbracoMember);
        }

        public virtual Member MakeNew(string loginName, string password, string email, MemberType memberType, MemberGroup memberGroup)
        {
            int memberTypeId;
            // Member type Ids are the string form of Umbraco integer Ids (see GetMemberTypes).
            // Text such as "abc" stops creation before anything is written.
            if (!int.TryParse(memberType.MemberTypeId, out memberTypeId))
            {
                throw new InvalidOperationException("MemberTypeId is not of type int.");
            }

            var allMemberGroups = _memberGroupService.GetAll();
            // The group is matched by comparing string Ids. If nothing matches, memberGroupRole
            // stays null and the role step below is skipped.
            var memberGroupRole =
                allMemberGroups.FirstOrDefault(x => x.Id.ToString() == memberGroup.MemberGroupId);

            var umbracoMemberType = _memberTypeService.Get(memberTypeId);

            // The login name serves as both username and member name. The member type is passed by
            // its alias, which is looked up from the numeric Id parsed above.
            var newMember = _memberService.CreateMember(
                loginName,
                email,
                loginName,
                umbracoMemberType.Alias);

            if (memberGroupRole != null)
            {
                _memberService.AddRole(memberGroupRole.Name);
            }

            // A NotSupportedException from SavePassword is logged and swallowed, so creation goes
            // on and the member is still saved below.
            try
            {
                _memberService.SavePassword(newMember, password);
            }
            catch (NotSupportedException e)
            {
                LoggingService.Log<MemberService>(e);
            }

            // The member is persisted only after the password step, and the saved instance is then
            // mapped into the returned shop Member.
            _memberService.Save(newMember);

            return MapUmbracoMemberToZenvalixMember(newMember);
        }

        protected virtual Member MapUmbracoMemberToZenvalixMember(global::Umbraco.Core.Models.IMember umbracoMember)
        {
            return new Member
            {
                Email = umbracoMember.Email,
                MemberId = umbracoMember.Id.ToString(),
                LoginName = umbracoMember.Username
            };
        }
    }
}
