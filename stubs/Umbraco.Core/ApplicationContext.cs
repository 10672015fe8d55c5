// Stand-in for Umbraco 7's Umbraco.Core.ApplicationContext and ServiceContext (a CMS host, not rebuilt): one
// application context for the process, holding the content, media and entity services.
using Umbraco.Core.Services;

namespace Umbraco.Core
{
    public class ApplicationContext
    {
        private static readonly ApplicationContext _current = new ApplicationContext(new ServiceContext());

        public ApplicationContext(ServiceContext services)
        {
            Services = services;
        }

        public static ApplicationContext Current
        {
            get { return _current; }
        }

        public ServiceContext Services { get; private set; }
    }
}

namespace Umbraco.Core.Services
{
    public partial class ServiceContext
    {
        public ServiceContext()
        {
            ContentService = new ContentService();
            MediaService = new MediaService();
            EntityService = new EntityService();
        }

        public IContentService ContentService { get; private set; }

        public IMediaService MediaService { get; private set; }

        public IEntityService EntityService { get; private set; }
    }
}
