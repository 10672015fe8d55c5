// Stand-in for Umbraco 7's site members (umbraco.cms.businesslogic.member.Member, MemberGroup, MemberType; a CMS
// host, not rebuilt): members, their groups and types, held in memory. A host has after install the member type
// "Member", no groups and no members; members made here last as long as the process. The signed-in member is the
// request's authenticated user, found by login name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace umbraco.cms.businesslogic.member
{
    public class MemberType
    {
        private static readonly List<MemberType> _memberTypes = new List<MemberType>
        {
            new MemberType(1, "Member")
        };

        private MemberType(int id, string text)
        {
            Id = id;
            Text = text;
        }

        public MemberType(int id)
        {
            var stored = _memberTypes.FirstOrDefault(x => x.Id == id);
            if (stored == null)
            {
                throw new ArgumentException("No member type " + id);
            }
            Id = stored.Id;
            Text = stored.Text;
        }

        public int Id { get; private set; }

        public string Text { get; private set; }

        public static MemberType[] GetAll
        {
            get { return _memberTypes.ToArray(); }
        }
    }

    public class MemberGroup
    {
        private static readonly List<MemberGroup> _memberGroups = new List<MemberGroup>();

        public int Id { get; private set; }

        public string Text { get; private set; }

        public static MemberGroup[] GetAll
        {
            get { return _memberGroups.ToArray(); }
        }
    }

    public partial class Member
    {
        private static readonly object _lock = new object();
        private static readonly List<Member> _members = new List<Member>();

        private Member()
        {
        }

        public int Id { get; private set; }

        /// <summary>The member's name; a new member is named by its login name.</summary>
        public string Text { get; set; }

        public string LoginName { get; set; }

        public string Email { get; set; }

        public string Password { get; set; }

        public static Member MakeNew(string loginName, string email, MemberType memberType, BusinessLogic.User user)
        {
            lock (_lock)
            {
                var member = new Member
                {
                    Id = _members.Count == 0 ? 1 : _members.Max(x => x.Id) + 1,
                    Text = loginName,
                    LoginName = loginName,
                    Email = email
                };
                _members.Add(member);
                return member;
            }
        }

        /// <summary>Members are held in memory, so what was set on the member is already kept.</summary>
        public void Save()
        {
        }

        public static bool IsLoggedOn()
        {
            var context = HttpContext.Current;
            return context != null && context.User != null && context.User.Identity.IsAuthenticated;
        }

        public static Member GetCurrentMember()
        {
            return IsLoggedOn() ? GetMemberFromLoginName(HttpContext.Current.User.Identity.Name) : null;
        }

        /// <summary>The signed-in member's id, 0 when no member is signed in.</summary>
        public static int CurrentMemberId()
        {
            var member = GetCurrentMember();
            return member == null ? 0 : member.Id;
        }

        public static bool IsMember(string email)
        {
            return GetMemberFromEmail(email) != null;
        }

        public static Member GetMemberFromEmail(string email)
        {
            lock (_lock)
            {
                return _members.FirstOrDefault(x => string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase));
            }
        }

        public static Member GetMemberFromLoginName(string loginName)
        {
            lock (_lock)
            {
                return _members.FirstOrDefault(x => x.LoginName == loginName);
            }
        }
    }
}
