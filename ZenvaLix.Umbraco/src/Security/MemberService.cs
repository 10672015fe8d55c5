/*
 * Adapts the Umbraco member API to IMemberService, copying Umbraco members, groups and types into
 * ZenvaLix Member, MemberGroup and MemberType objects. Umbraco's integer ids are turned into
 * strings on the way out, and MakeNew parses them back to integers before calling Umbraco. Lookups
 * that find no member return null. GetUserNameByEmail goes through the ASP.NET Membership default
 * provider instead of the Umbraco member classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Factories;
using ZenvaLix.Security;
using ZenvaLix.Runtime;
using umbraco.BusinessLogic;
using System.Web;
using System.Web.Security;

namespace ZenvaLix.Umbraco.Security
{
    public class MemberService : IMemberService
    {
        public IList<MemberGroup> GetMemberGroups()
        {
            // Each group's integer id becomes its string id, and its Text becomes the name.
            return umbraco.cms.businesslogic.member.MemberGroup.GetAll.Select(x => new MemberGroup(x.Id.ToString(), x.Text)).ToList();
        }

        public bool IsLoggedIn()
        {
            // Both checks are needed: the logged-on flag alone is not taken as proof, and the
            // current member must also resolve.
            return umbraco.cms.businesslogic.member.Member.IsLoggedOn() && (umbraco.cms.businesslogic.member.Member.GetCurrentMember()) != null;
        }

        public int CurrentMemberId()
        {
            return umbraco.cms.businesslogic.member.Member.CurrentMemberId();
        }

        public string GetCurrentMemberName()
        {
            return (umbraco.cms.businesslogic.member.Member.GetCurrentMember()).Text;
        }

        public string GetUserNameByEmail(string email)
        {
            // Uses the configured default Membership provider, so the result depends on that
            // provider rather than on the Umbraco member lookups below.
            return Membership.GetUserNameByEmail(email);
        }

        public bool IsMember(string emailAddress)
        {
            return umbraco.cms.businesslogic.member.Member.IsMember(emailAddress);
        }

        public Member GetCurrentMember()
        {
            var currentMember = umbraco.cms.businesslogic.member.Member.GetCurrentMember();
            // Returns null when nobody is logged in, like the email and login-name lookups
            // when no member matches.
            if (currentMember == null) return null;
            // The password is copied as the Umbraco member holds it.
            var member = new Member()
            {
                LoginName = currentMember.LoginName,
                Password = currentMember.Password,
                Email = currentMember.Email,
                MemberId = currentMember.Id.ToString(),
            };
            return member;
        }

        public Member GetMemberFromEmail(string email)
        {
            // An unknown email returns null.
            var member = umbraco.cms.businesslogic.member.Member.GetMemberFromEmail(email);
            if (member == null) return null;

            return new Member()
            {
                MemberId = member.Id.ToString(),
                LoginName = member.LoginName,
                Password = member.Password,
                Email = member.Email
            };
        }

        public Member GetMemberFromLoginName(string loginName)
        {
            // Likewise an unknown login name returns null.
            var member = umbraco.cms.businesslogic.member.Member.GetMemberFromLoginName(loginName);
            if (member == null) return null;

            return new Member() { 
                MemberId = member.Id.ToString(),
                LoginName = member.LoginName,
                Password = member.Password,
                Email = member.Email
            };
        }

        /// <summary>
        /// Creates and saves an Umbraco member in the given type and group, and returns it mapped
        /// to a ZenvaLix Member.
        /// </summary>
        public Member MakeNew(string loginName, string password, string email, MemberType memberType, MemberGroup memberGroup)
        {
            int memberTypeId;
            int memberGroupId;
            
            // Both ids are parsed before anything is created, so a bad id throws with no member
            // made; for example, MemberTypeId "5" gives 5, while "abc" throws.
            if (!Int32.TryParse(memberType.MemberTypeId, out memberTypeId))
            {
                throw new InvalidOperationException("MemberTypeId is not of type int. Umbraco 4 only supports member type ids of int.");                
            }

            if (!Int32.TryParse(memberGroup.MemberGroupId, out memberGroupId))
            {
                throw new InvalidOperationException("MemberGroupId is not of type int. Umbraco 4 only supports member groups ids of int.");
            }

            umbraco.cms.businesslogic.member.MemberType umbracoMemberType = new umbraco.cms.businesslogic.member.MemberType(memberTypeId);
            // User 0 is passed as the user making the member.
            umbraco.cms.businesslogic.member.Member umbracoMember =
                umbraco.cms.businesslogic.member.Member.MakeNew(loginName, email, umbracoMemberType,
                                                                new umbraco.BusinessLogic.User(0));
            // Email, login name and password are set on the created member, and the group is
            // added, before the single Save call persists them.
            umbracoMember.Email = email;
            umbracoMember.LoginName = loginName;
            umbracoMember.Password = password;
            umbracoMember.AddGroup(memberGroupId);
            umbracoMember.Save();

            // The returned id and values are read from the saved Umbraco member.
            var member = new Member()
                             {
                                 MemberId = umbracoMember.Id.ToString(),
                                 LoginName = umbracoMember.LoginName,
                                 Email = umbracoMember.Email,
                                 Password = umbracoMember.Password
                             };
            return member;
        }

        public IList<MemberType> GetMemberTypes()
        {
            // As with member groups, each type's integer id becomes a string and its Text becomes
            // the name.
            return umbraco.cms.businesslogic.member.MemberType.GetAll.Select(x => new MemberType()
            {
                MemberTypeId = x.Id.ToString(),
                Name = x.Text
            }).ToList();
        }
    }
}
