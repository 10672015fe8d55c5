/*
 * Wraps Umbraco's legacy member API behind the ZenvaLix member interface, turning Umbraco members,
 * groups and types into ZenvaLix entities whose ids are Umbraco's integer ids written as strings.
 * Lookups by session, email or login name return null when Umbraco finds no member and otherwise
 * pass through one shared converter. MakeNew creates the member, adds the chosen group's role
 * through the ASP.NET role provider, then saves. Every method is virtual, so a subclass can
 * replace any step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Security;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Security;

namespace ZenvaLix.Umbraco7.Security
{
    public class MemberService : IMemberService
    {
        public virtual IList<MemberGroup> GetMemberGroups()
        {
            var memberGroups = umbraco.cms.businesslogic.member.MemberGroup.GetAll;

            // Ids become strings, so group 1054 gives MemberGroupId "1054", the form MakeNew
            // compares against.
            return memberGroups.Select(x => new MemberGroup(x.Id.ToString(), x.Text)).ToList();
        }

        public virtual bool IsLoggedIn()
        {
            // Needs both a logged-on session and a current member record that can be loaded.
            return umbraco.cms.businesslogic.member.Member.IsLoggedOn() && umbraco.cms.businesslogic.member.Member.GetCurrentMember() != null;
        }

        public virtual int CurrentMemberId()
        {
            return umbraco.cms.businesslogic.member.Member.CurrentMemberId();
        }

        public virtual string GetCurrentMemberName()
        {
            return umbraco.cms.businesslogic.member.Member.GetCurrentMember().Text;
        }

        public virtual string GetUserNameByEmail(string email)
        {
            // Goes through the configured ASP.NET membership provider rather than Umbraco's member
            // API.
            return Membership.GetUserNameByEmail(email);
        }

        /// <summary>
        /// 
        /// Checks if email is in use by any other member
        /// 
        /// </summary>
        public virtual bool IsMember(string emailAddress)
        {
            return umbraco.cms.businesslogic.member.Member.IsMember(emailAddress);
        }

        public virtual Member GetCurrentMember()
        {
            var umbracoMember = umbraco.cms.businesslogic.member.Member.GetCurrentMember();

            if (umbracoMember == null)
                return null;

            return ConvertUmbracoMemberToZenvalixMember(umbracoMember);
        }



        public virtual Member GetMemberFromEmail(string email)
        {
            var umbracoMember = umbraco.cms.businesslogic.member.Member.GetMemberFromEmail(email);

            // Like GetCurrentMember, an unknown email returns null.
            if (umbracoMember == null)
                return null;

            return ConvertUmbracoMemberToZenvalixMember(umbracoMember);
        }

        public virtual Member GetMemberFromLoginName(string loginName)
        {
            var umbracoMember = umbraco.cms.businesslogic.member.Member.GetMemberFromLoginName(loginName);

            if (umbracoMember == null)
                return null;

            return ConvertUmbracoMemberToZenvalixMember(umbracoMember);
        }

        public virtual Member MakeNew(string loginName, string password, string email, MemberType memberType, MemberGroup memberGroup)
        {
            int memberTypeId;
            // Member type ids travel as strings; a non-numeric id such as "abc" stops here before
            // any member is created.
            if(!int.TryParse(memberType.MemberTypeId, out memberTypeId))
                throw new InvalidOperationException("MemberTypeId is not of type int. Umbraco 7 only supports member type ids of int.");

            // Matches by id against Umbraco's groups; an id with no match leaves group null, so
            // the member is created without a role.
            var group = GetMemberGroups().FirstOrDefault(x => x.MemberGroupId == memberGroup.MemberGroupId);

            var newMemberType = new umbraco.cms.businesslogic.member.MemberType(memberTypeId);
            // Created with user 0 as the acting backend user.
            var umbracoMember = umbraco.cms.businesslogic.member.Member.MakeNew(loginName, email, newMemberType, new umbraco.BusinessLogic.User(0));

            // Email, login and password are set on the new member after creation and only persist
            // with the Save below.
            umbracoMember.Email = email;
            umbracoMember.LoginName = loginName;
            umbracoMember.Password = password;

            if (group != null)
            {
                // The role is added by group name, not id, through the ASP.NET role provider.
                Roles.AddUserToRole(umbracoMember.LoginName, group.Name);
            }
            umbracoMember.Save();

            return ConvertUmbracoMemberToZenvalixMember(umbracoMember);
        }

        public virtual IList<MemberType> GetMemberTypes()
        {
            var memberTypes = umbraco.cms.businesslogic.member.MemberType.GetAll;

            return memberTypes.Select(x => new MemberType() { MemberTypeId = x.Id.ToString(), Name = x.Text }).ToList();
        }

        protected virtual Member ConvertUmbracoMemberToZenvalixMember(umbraco.cms.businesslogic.member.Member umbracoMember)
        {
            // Copies only id, login, password and email; name and group membership are not carried
            // over.
            var uMember = new Member()
            {
                MemberId = umbracoMember.Id.ToString(),
                LoginName = umbracoMember.LoginName,
                Password = umbracoMember.Password,
                Email = umbracoMember.Email
            };

            return uMember;
        }
    }
}
