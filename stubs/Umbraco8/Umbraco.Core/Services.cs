// Stand-in for Umbraco 8's services (Umbraco.Core.Services and their implementations; a CMS host, not rebuilt): the
// host's data in memory as after installing the ZenvaLix package: the language en-US, the member type "Member", the
// back-office user "admin" in the "admin" group, whose sections include ZenvaLix's, and the media types Folder, Image
// and File. Saving or deleting a language raises the localization service's SavedLanguage and DeletedLanguage events.
using System;
using System.Collections.Generic;
using System.Linq;
using Umbraco.Core.Events;
using Umbraco.Core.Models;
using Umbraco.Core.Models.Membership;
using Umbraco.Core.Services.Implement;

namespace Umbraco.Core.Services
{
    /// <summary>
    /// Builds its own in-memory services and takes none as arguments, unlike Umbraco 8, whose
    /// ServiceContext is handed the services it holds. Each ServiceContext therefore has data of
    /// its own, while the language events stay static and are shared by all of them.
    /// </summary>
    public class ServiceContext
    {
        public ServiceContext()
        {
            LocalizationService = new LocalizationService();
            MemberGroupService = new MemberGroupService();
            MemberTypeService = new MemberTypeService();
            MemberService = new MemberService(MemberGroupService);
            UserService = new UserService();
            MediaService = new MediaService();
            EntityService = new EntityService();
        }

        public ILocalizationService LocalizationService { get; private set; }
        public IMemberService MemberService { get; private set; }
        public IMemberGroupService MemberGroupService { get; private set; }
        public IMemberTypeService MemberTypeService { get; private set; }
        public IUserService UserService { get; private set; }
        public IMediaService MediaService { get; private set; }
        public IEntityService EntityService { get; private set; }
    }

    public interface ILocalizationService
    {
        IEnumerable<ILanguage> GetAllLanguages();
        ILanguage GetLanguageByIsoCode(string isoCode);
        void Save(ILanguage language);
        void Delete(ILanguage language);
    }

    public interface IMemberService
    {
        bool Exists(string username);
        IMember GetByUsername(string username);
        IMember GetByEmail(string email);
        IMember CreateMember(string username, string email, string name, string memberTypeAlias);
        void AddRole(string roleName);
        void SavePassword(IMember member, string password);
        void Save(IMember member);
    }

    public interface IMemberGroupService
    {
        IEnumerable<IMemberGroup> GetAll();
    }

    public interface IMemberTypeService
    {
        IEnumerable<IMemberType> GetAll();
        IMemberType Get(int id);
    }

    public interface IUserService
    {
        IUser GetByUsername(string username);
        IEnumerable<IUser> GetAll(long pageIndex, int pageSize, out long totalRecords);
        void Save(IUser user);
    }

    public interface IMediaService
    {
        IMedia GetById(int id);
        IMedia GetById(Guid key);
        IEnumerable<IMedia> GetByIds(IEnumerable<int> ids);
        IEnumerable<IMedia> GetRootMedia();
        IEnumerable<IMedia> GetPagedChildren(int id, long pageIndex, int pageSize, out long totalRecords);
        bool HasChildren(int id);
        int CountChildren(int id);
        IMedia CreateMedia(string name, int parentId, string mediaTypeAlias);
        void Save(IMedia media);
    }

    /// <summary>
    /// This interface has no members here, unlike Umbraco's IEntityService with its entity lookups.
    /// </summary>
    public interface IEntityService
    {
    }
}

namespace Umbraco.Core.Services.Implement
{
    /// <summary>A list kept in memory, with ids given on first save.</summary>
    public abstract class InMemoryService<T>
    {
        protected readonly List<T> Items = new List<T>();
        /// <summary>
        /// Ids count up from 1001 in the order items are first saved, and each service instance
        /// counts on its own, whereas Umbraco takes ids from its database.
        /// </summary>
        private int _lastId = 1000;

        protected IEnumerable<T> All(Func<T, bool> predicate)
        {
            lock (Items)
            {
                return Items.Where(predicate).ToList();
            }
        }

        protected void Store(T item, Func<int> getId, Action<int> setId)
        {
            lock (Items)
            {
                if (getId() == 0)
                {
                    setId(++_lastId);
                }
                if (!Items.Contains(item))
                {
                    Items.Add(item);
                }
            }
        }
    }

    public class LocalizationService : InMemoryService<ILanguage>, ILocalizationService
    {
        public static event TypedEventHandler<ILocalizationService, SaveEventArgs<ILanguage>> SavedLanguage;

        public static event TypedEventHandler<ILocalizationService, DeleteEventArgs<ILanguage>> DeletedLanguage;

        public LocalizationService()
        {
            var english = new Language("en-US");
            Store(english, () => english.Id, x => english.Id = x);
        }

        public IEnumerable<ILanguage> GetAllLanguages()
        {
            return All(x => true);
        }

        public ILanguage GetLanguageByIsoCode(string isoCode)
        {
            return All(x => string.Equals(x.IsoCode, isoCode, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        public void Save(ILanguage language)
        {
            Store(language, () => language.Id, x => language.Id = x);
            SavedLanguage?.Invoke(this, new SaveEventArgs<ILanguage>(new[] { language }));
        }

        public void Delete(ILanguage language)
        {
            lock (Items)
            {
                Items.Remove(language);
            }
            DeletedLanguage?.Invoke(this, new DeleteEventArgs<ILanguage>(new[] { language }));
        }
    }

    public class MemberGroupService : InMemoryService<IMemberGroup>, IMemberGroupService
    {
        public IEnumerable<IMemberGroup> GetAll()
        {
            return All(x => true);
        }

        /// <summary>The group of that name, made when there is none.</summary>
        internal void Ensure(string name)
        {
            lock (Items)
            {
                if (!Items.Any(x => x.Name == name))
                {
                    var group = new MemberGroup { Name = name };
                    Store(group, () => group.Id, x => group.Id = x);
                }
            }
        }
    }

    public class MemberTypeService : InMemoryService<IMemberType>, IMemberTypeService
    {
        public MemberTypeService()
        {
            var member = new MemberType { Alias = "Member", Name = "Member" };
            Store(member, () => member.Id, x => member.Id = x);
        }

        public IEnumerable<IMemberType> GetAll()
        {
            return All(x => true);
        }

        public IMemberType Get(int id)
        {
            return All(x => x.Id == id).FirstOrDefault();
        }
    }

    public class MemberService : InMemoryService<IMember>, IMemberService
    {
        private readonly MemberGroupService _memberGroupService;

        public MemberService(IMemberGroupService memberGroupService)
        {
            _memberGroupService = (MemberGroupService)memberGroupService;
        }

        public bool Exists(string username)
        {
            return GetByUsername(username) != null;
        }

        public IMember GetByUsername(string username)
        {
            return All(x => string.Equals(x.Username, username, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        public IMember GetByEmail(string email)
        {
            return All(x => string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        /// <summary>A new member, kept once saved.</summary>
        public IMember CreateMember(string username, string email, string name, string memberTypeAlias)
        {
            return new Member(name, email, username, memberTypeAlias);
        }

        /// <summary>Makes the role (a member group) when there is none of that name.</summary>
        public void AddRole(string roleName)
        {
            _memberGroupService.Ensure(roleName);
        }

        public void SavePassword(IMember member, string password)
        {
            member.RawPasswordValue = password;
        }

        public void Save(IMember member)
        {
            Store(member, () => member.Id, x => member.Id = x);
        }
    }

    public class UserService : InMemoryService<IUser>, IUserService
    {
        public UserService()
        {
            var admin = new User("Administrator", "admin");
            admin.AddGroup(new ReadOnlyUserGroup("admin", null, "content", "media", "settings", "users", "member", "Zenvalix"));
            Save(admin);
        }

        public IUser GetByUsername(string username)
        {
            return All(x => string.Equals(x.Username, username, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        public IEnumerable<IUser> GetAll(long pageIndex, int pageSize, out long totalRecords)
        {
            var users = All(x => true).ToList();
            totalRecords = users.Count;
            return users.Skip((int)Math.Min(int.MaxValue, pageIndex * pageSize)).Take(pageSize);
        }

        public void Save(IUser user)
        {
            Store(user, () => user.Id, x => user.Id = x);
        }
    }

    public class MediaService : InMemoryService<IMedia>, IMediaService
    {
        private static readonly ISimpleContentType[] MediaTypes =
        {
            new SimpleContentType("Folder", "Folder", "icon-folder"),
            new SimpleContentType("Image", "Image", "icon-picture"),
            new SimpleContentType("File", "File", "icon-document")
        };

        public IMedia GetById(int id)
        {
            return All(x => x.Id == id).FirstOrDefault();
        }

        public IMedia GetById(Guid key)
        {
            return All(x => x.Key == key).FirstOrDefault();
        }

        public IEnumerable<IMedia> GetByIds(IEnumerable<int> ids)
        {
            return ids.Select(GetById).Where(x => x != null).ToList();
        }

        public IEnumerable<IMedia> GetRootMedia()
        {
            return All(x => x.ParentId == -1);
        }

        public IEnumerable<IMedia> GetPagedChildren(int id, long pageIndex, int pageSize, out long totalRecords)
        {
            var children = All(x => x.ParentId == id).ToList();
            totalRecords = children.Count;
            return children.Skip((int)Math.Min(int.MaxValue, pageIndex * pageSize)).Take(pageSize);
        }

        public bool HasChildren(int id)
        {
            return CountChildren(id) > 0;
        }

        public int CountChildren(int id)
        {
            return All(x => x.ParentId == id).Count();
        }

        /// <summary>A new media item of one of the host's media types, kept once saved.</summary>
        public IMedia CreateMedia(string name, int parentId, string mediaTypeAlias)
        {
            // Only the aliases Folder, Image and File are known here, and any other alias makes
            // Single throw InvalidOperationException. Umbraco instead looks the alias up among all
            // media types and throws ArgumentException for an unknown one.
            return new Media(name, parentId, MediaTypes.Single(x => x.Alias == mediaTypeAlias));
        }

        /// <summary>Keeps the item and sets its path below its parent's.</summary>
        public void Save(IMedia media)
        {
            Store(media, () => media.Id, x => media.Id = x);
            var parent = GetById(media.ParentId);
            media.Path = (parent != null ? parent.Path : "-1") + "," + media.Id;
        }
    }

    public class EntityService : IEntityService
    {
    }
}
