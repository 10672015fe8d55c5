/*
 * Implements IUmbracoService by passing each call straight to the static member group and user
 * lookups of the Umbraco API.
 */
using umbraco.cms.businesslogic.member;
using umbraco.BusinessLogic;

namespace ZenvaLix.Umbraco.Services {
  public class UmbracoService : IUmbracoService {
    public MemberGroup GetMemberGroup(string name) {
      return MemberGroup.GetByName(name);
    }

    public MemberGroup[] GetMemberGroups() {
      return MemberGroup.GetAll;
    }

    public User GetUser(int id) {
      return User.GetUser(id);
    }

    public User[] GetUsers() {
      return User.getAll();
    }
  }
}
