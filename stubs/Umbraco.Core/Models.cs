// Stand-in for Umbraco 7's content models (Umbraco.Core.Models; a CMS host, not rebuilt): the members of content,
// media, their types and properties, and entities that the Umbraco 7 integration reads.
using System.Collections.Generic;
using System.Linq;

namespace Umbraco.Core.Models
{
    /// <summary>
    /// This stub's enum has only Document and Media, while Umbraco 7's UmbracoObjectTypes also
    /// lists other kinds of object, such as Member and DataType.
    /// </summary>
    public enum UmbracoObjectTypes
    {
        Document,
        Media
    }

    public interface IContentTypeBase
    {
        string Alias { get; }
        string Name { get; }
        string Icon { get; }
    }

    public interface IContentType : IContentTypeBase
    {
    }

    public interface IMediaType : IContentTypeBase
    {
    }

    public interface IContentBase
    {
        int Id { get; }
        int ParentId { get; }
        string Name { get; }
        int SortOrder { get; }
        PropertyCollection Properties { get; }
    }

    public interface IContent : IContentBase
    {
        IContentType ContentType { get; }
    }

    public interface IMedia : IContentBase
    {
        IMediaType ContentType { get; }
    }

    public class Property
    {
        /// <summary>
        /// This stub takes the alias as a string, while Umbraco 7 builds a Property from a
        /// PropertyType and takes its alias from that type.
        /// </summary>
        public Property(string alias, object value)
        {
            Alias = alias;
            Value = value;
        }

        public string Alias { get; private set; }

        public object Value { get; set; }
    }

    public class PropertyCollection
    {
        private readonly List<Property> _properties = new List<Property>();

        public PropertyCollection(IEnumerable<Property> properties)
        {
            _properties.AddRange(properties);
        }

        public bool Contains(string propertyAlias)
        {
            return _properties.Any(x => x.Alias == propertyAlias);
        }

        public Property this[string propertyAlias]
        {
            get { return _properties.FirstOrDefault(x => x.Alias == propertyAlias); }
        }
    }

    public static class ContentExtensions
    {
        /// <summary>The content's children, from the content service.</summary>
        public static IEnumerable<IContent> Children(this IContent content)
        {
            return ApplicationContext.Current.Services.ContentService.GetChildren(content.Id);
        }
    }
}

namespace Umbraco.Core.Models.EntityBase
{
    public interface IUmbracoEntity
    {
        int Id { get; }
        int ParentId { get; }
        string Name { get; }
        IDictionary<string, object> AdditionalData { get; }
    }
}
