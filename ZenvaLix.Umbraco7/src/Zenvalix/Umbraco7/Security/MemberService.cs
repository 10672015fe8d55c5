/*
 * Adapts the Umbraco member business-logic API to the ZenvaLix member, member type and member
 * group entities, turning Umbraco's integer ids into strings. Lookups return null when Umbraco
 * finds no member. Otherwise they pass the Umbraco member through
 * ConvertUmbracoMemberToZenvalixMember. MakeNew resolves the member type and group, creates and
 * saves the Umbraco member, and returns it converted. Every member is virtual, so a subclass can
 * replace any single step.
 */
namespace ZenvaLix.Umbraco7.Security {
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Security;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Security;

    public class MemberService : IMemberService {
        /// <summary>
        /// Each Umbraco group's integer id becomes the string MemberGroupId, for example 1052
        /// becomes "1052", and its Text becomes the group name.
        /// </summary>
        public virtual IList<MemberGroup> GetMemberGroups() {
            return umbraco.cms.businesslogic.member.MemberGroup.GetAll
                .Select(x => {
                    return new MemberGroup(x.Id.ToString(), x.Text);
                })
                .ToList();
        }

        /// <summary>
        /// Both conditions must hold, so a logged-on session whose member record cannot be loaded
        /// counts as not logged in.
        /// </summary>
        public virtual bool IsLoggedIn() {
            return umbraco.cms.businesslogic.member.Member.IsLoggedOn() && umbraco.cms.businesslogic.member.Member.GetCurrentMember() != null;
        }

        public virtual int CurrentMemberId() {
            return umbraco.cms.businesslogic.member.Member.CurrentMemberId();
        }

        public virtual string GetCurrentMemberName() {
            return umbraco.cms.businesslogic.member.Member.GetCurrentMember().Text;
        }

        public virtual string GetUserNameByEmail(string email) {
            // Goes through the configured ASP.NET membership provider rather than the Umbraco
            // member API used by the other lookups.
            return Membership.GetUserNameByEmail(email);
        }

        public virtual bool IsMember(string emailAddress) {
            return umbraco.cms.businesslogic.member.Member.IsMember(emailAddress);
        }

        public virtual Member GetCurrentMember() {
            var umbracoMember = umbraco.cms.businesslogic.member.Member.GetCurrentMember();
            if (umbracoMember == null) {
                return null;
            }

            return ConvertUmbracoMemberToZenvalixMember(umbracoMember);
        }

        /// <summary>
        /// A lookup that finds no member returns null.
        /// </summary>
        public virtual Member GetMemberFromEmail(string email) {
            var umbracoMember = umbraco.cms.businesslogic.member.Member.GetMemberFromEmail(email);
            if (umbracoMember == null) {
                return null;
            }
            return ConvertUmbracoMemberToZenvalixMember(umbracoMember);
        }

        public virtual Member GetMemberFromLoginName(string loginName) {
            var umbracoMember = umbraco.cms.businesslogic.member.Member.GetMemberFromLoginName(loginName);
            if (umbracoMember == null) {
                return null;
            }
            return ConvertUmbracoMemberToZenvalixMember(umbracoMember);
        }

        public virtual Member MakeNew(string loginName, string password, string email, MemberType memberType, MemberGroup memberGroup) {
            int memberTypeId;
            // The type id must parse as an int, for example "1045" gives 1045. A value such as
            // "abc" throws before anything is created.
            if(!int.TryParse(memberType.MemberTypeId, out memberTypeId)) {
                throw new System.InvalidOperationException("MemberTypeId is not of type int. Umbraco 7 only supports member type ids of int.");
            }

            // The group is matched by id against the current group list. An unknown id leaves the
            // new member without a role and raises no error.
            var existingMemberGroup = this.GetMemberGroups().FirstOrDefault(x => x.MemberGroupId == memberGroup.MemberGroupId);
            var umbracoMemberType = new umbraco.cms.businesslogic.member.MemberType(memberTypeId);
            // The creating user is the Umbraco user with id 0.
            var umbracoMember = umbraco.cms.businesslogic.member.Member.MakeNew(loginName, email, umbracoMemberType, new umbraco.BusinessLogic.User(0));

            // Email and login name are assigned again after creation, together with the password.
            // All three are saved by the Save call below, which runs after the role assignment.
            umbracoMember.Email = email;
            umbracoMember.LoginName = loginName;
            umbracoMember.Password = password;


            if (existingMemberGroup != null) {
                // The role is addressed by the group's name, which is the Umbraco group Text, not
                // by its id.
                Roles.AddUserToRole(umbracoMember.LoginName, existingMemberGroup.Name);
            }

            umbracoMember.Save();

            return ConvertUmbracoMemberToZenvalixMember(umbracoMember);
        }

        public virtual IList<MemberType> GetMemberTypes() {
            return umbraco.cms.businesslogic.member.MemberType.GetAll
                .Select(x => {
                    return new MemberType{
                        MemberTypeId = x.Id.ToString(),
                        Name = x.Text
                    };
                })
                .ToList();
        }

        /// <summary>
        /// Only id, login name and email are copied. Every other property of the returned Member
        /// keeps its default value.
        /// </summary>
        protected virtual Member ConvertUmbracoMemberToZenvalixMember(umbraco.cms.businesslogic.member.Member umbracoMember) {
            return new Member {
                MemberId = umbracoMember.Id.ToString(),
                LoginName = umbracoMember.LoginName,
                Email = umbracoMember.Email
            };
        }
    }
}
