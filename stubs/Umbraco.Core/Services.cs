// Stand-in for Umbraco 7's content, media and entity services (Umbraco.Core.Services; a CMS host, not rebuilt):
// the host's content tree, media and entities, held in memory. Its pages are those of the host's published-content
// file (PublishedContent.cs); it has no media or entities, so those lookups find nothing, as on a freshly installed host.
using System.Collections.Generic;
using System.Linq;
using Umbraco.Core.Models;
using Umbraco.Core.Models.EntityBase;

namespace Umbraco.Core.Services
{
    public interface IContentService
    {
        IContent GetById(int id);
        IEnumerable<IContent> GetRootContent();
        IEnumerable<IContent> GetChildren(int id);
    }

    public interface IMediaService
    {
        IMedia GetById(int id);
        IEnumerable<IMedia> GetRootMedia();
    }

    public interface IEntityService
    {
        IEnumerable<IUmbracoEntity> GetRootEntities(UmbracoObjectTypes umbracoObjectType);
        IEnumerable<IUmbracoEntity> GetChildren(int parentId, UmbracoObjectTypes umbracoObjectType);
    }

    internal partial class ContentService : IContentService
    {
        private readonly List<IContent> _content = new List<IContent>();

        public IContent GetById(int id)
        {
            return _content.FirstOrDefault(x => x.Id == id);
        }

        public IEnumerable<IContent> GetRootContent()
        {
            return GetChildren(-1);
        }

        public IEnumerable<IContent> GetChildren(int id)
        {
            return _content.Where(x => x.ParentId == id).ToList();
        }
    }

    internal class MediaService : IMediaService
    {
        private readonly List<IMedia> _media = new List<IMedia>();

        public IMedia GetById(int id)
        {
            return _media.FirstOrDefault(x => x.Id == id);
        }

        public IEnumerable<IMedia> GetRootMedia()
        {
            return _media.Where(x => x.ParentId == -1).ToList();
        }
    }

    internal class EntityService : IEntityService
    {
        private readonly List<KeyValuePair<UmbracoObjectTypes, IUmbracoEntity>> _entities = new List<KeyValuePair<UmbracoObjectTypes, IUmbracoEntity>>();

        public IEnumerable<IUmbracoEntity> GetRootEntities(UmbracoObjectTypes umbracoObjectType)
        {
            return GetChildren(-1, umbracoObjectType);
        }

        public IEnumerable<IUmbracoEntity> GetChildren(int parentId, UmbracoObjectTypes umbracoObjectType)
        {
            return _entities.Where(x => x.Key == umbracoObjectType && x.Value.ParentId == parentId).Select(x => x.Value).ToList();
        }
    }
}
