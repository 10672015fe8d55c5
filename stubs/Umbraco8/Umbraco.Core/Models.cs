// Stand-in for Umbraco 8's models (Umbraco.Core.Models; a CMS host, not rebuilt): languages, members, member groups
// and types, media with their media types, and back-office users with their groups, as the host's services keep them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Umbraco.Core.Models.Membership;

namespace Umbraco.Core.Models
{
    public interface ILanguage
    {
        int Id { get; set; }
        string IsoCode { get; }
        string CultureName { get; set; }
        CultureInfo CultureInfo { get; }
    }

    public class Language : ILanguage
    {
        public Language(string isoCode)
        {
            IsoCode = isoCode;
            CultureName = CultureInfo.EnglishName;
        }

        public int Id { get; set; }
        public string IsoCode { get; private set; }
        public string CultureName { get; set; }

        public CultureInfo CultureInfo
        {
            get { return CultureInfo.GetCultureInfo(IsoCode); }
        }

        /// <summary>The language's name, as the back office shows it.</summary>
        public override string ToString()
        {
            return CultureName;
        }
    }

    public interface IMember
    {
        int Id { get; set; }
        string Name { get; set; }
        string Username { get; set; }
        string Email { get; set; }
        string ContentTypeAlias { get; }
        string RawPasswordValue { get; set; }
    }

    public class Member : IMember
    {
        /// <summary>
        /// This stub takes the member type's alias as a string, while Umbraco 8 takes the member
        /// type itself (an IMemberType) and reads the alias from it.
        /// </summary>
        public Member(string name, string email, string username, string contentTypeAlias)
        {
            Name = name;
            Email = email;
            Username = username;
            ContentTypeAlias = contentTypeAlias;
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Username { get; set; }
        public string Email { get; set; }
        public string ContentTypeAlias { get; private set; }
        public string RawPasswordValue { get; set; }
    }

    public interface IMemberGroup
    {
        int Id { get; set; }
        string Name { get; set; }
    }

    public class MemberGroup : IMemberGroup
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public interface IMemberType
    {
        int Id { get; set; }
        string Alias { get; set; }
        string Name { get; set; }
    }

    public class MemberType : IMemberType
    {
        public int Id { get; set; }
        public string Alias { get; set; }
        public string Name { get; set; }
    }

    public interface ISimpleContentType
    {
        string Alias { get; }
        string Name { get; }
        string Icon { get; }
    }

    public class SimpleContentType : ISimpleContentType
    {
        public SimpleContentType(string alias, string name, string icon)
        {
            Alias = alias;
            Name = name;
            Icon = icon;
        }

        public string Alias { get; private set; }
        public string Name { get; private set; }
        public string Icon { get; private set; }
    }

    public interface IMedia
    {
        int Id { get; set; }
        Guid Key { get; }
        string Name { get; set; }
        int ParentId { get; }
        /// <summary>The ids from the media root down to this item, comma-separated: "-1,1050,1062".</summary>
        string Path { get; set; }
        ISimpleContentType ContentType { get; }
    }

    public class Media : IMedia
    {
        /// <summary>
        /// This stub takes the media type as an ISimpleContentType, while Umbraco 8's Media
        /// constructor takes an IMediaType.
        /// </summary>
        public Media(string name, int parentId, ISimpleContentType contentType)
        {
            Name = name;
            ParentId = parentId;
            ContentType = contentType;
            Key = Guid.NewGuid();
        }

        public int Id { get; set; }
        public Guid Key { get; private set; }
        public string Name { get; set; }
        public int ParentId { get; private set; }
        public string Path { get; set; }
        public ISimpleContentType ContentType { get; private set; }
    }
}

namespace Umbraco.Core.Models.Membership
{
    public interface IReadOnlyUserGroup
    {
        string Alias { get; }
        int? StartMediaId { get; }
        IEnumerable<string> AllowedSections { get; }
    }

    public class ReadOnlyUserGroup : IReadOnlyUserGroup
    {
        /// <summary>
        /// This stub takes only the alias, the start media id and the sections, while Umbraco 8's
        /// constructor also takes the group's id, name, icon, start content id and permissions.
        /// </summary>
        public ReadOnlyUserGroup(string alias, int? startMediaId, params string[] allowedSections)
        {
            Alias = alias;
            StartMediaId = startMediaId;
            AllowedSections = allowedSections;
        }

        public string Alias { get; private set; }
        public int? StartMediaId { get; private set; }
        public IEnumerable<string> AllowedSections { get; private set; }
    }

    public interface IUser
    {
        int Id { get; set; }
        string Username { get; set; }
        string Name { get; set; }
        /// <summary>The back office's language for the user, e.g. "en-US".</summary>
        string Language { get; set; }
        int[] StartMediaIds { get; set; }
        IEnumerable<IReadOnlyUserGroup> Groups { get; }
        /// <summary>The sections the user's groups may open.</summary>
        IEnumerable<string> AllowedSections { get; }
        void AddGroup(IReadOnlyUserGroup group);
    }

    public class User : IUser
    {
        private readonly List<IReadOnlyUserGroup> _groups = new List<IReadOnlyUserGroup>();

        public User(string name, string username)
        {
            Name = name;
            Username = username;
            Language = "en-US";
            StartMediaIds = new int[0];
        }

        public int Id { get; set; }
        public string Username { get; set; }
        public string Name { get; set; }
        public string Language { get; set; }
        public int[] StartMediaIds { get; set; }

        public IEnumerable<IReadOnlyUserGroup> Groups
        {
            get { return _groups; }
        }

        public IEnumerable<string> AllowedSections
        {
            get { return _groups.SelectMany(x => x.AllowedSections).Distinct(); }
        }

        public void AddGroup(IReadOnlyUserGroup group)
        {
            _groups.Add(group);
        }
    }
}
