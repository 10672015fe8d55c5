using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Castle.Core;
using Castle.Core.Resource;
using Castle.MicroKernel;
using Castle.MicroKernel.ModelBuilder;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;
using Castle.Windsor.Diagnostics;
using Castle.Windsor.Installer;
using System.Linq;

namespace ZenvaLix.Infrastructure
{
    /// <summary>
    /// An object factory class based on the Castle Windsor container. 
    /// Singleton class. Use it by calling the static method <code>ObjectFactory.Instance.Resolve()</code>
    /// </summary>
    /// <example>
    /// //Get an instance of the type IMyInterface
    /// var objectFactory = ObjectFactory.Instance.Resolve<IMyInterface>();
    /// </example>
    public class ObjectFactory
    {
        #region Singleton stuff

        /// <summary>
        /// Singleton object instance
        /// </summary>
        private static ObjectFactory _instance;

        /// <summary>
        /// Gets the Singleton ObjectFactory instance
        /// </summary>
        public static ObjectFactory Instance
        {
            // Lazy creation without a lock; two threads on first access can each create an
            // instance.
            get
            {
                if (_instance == null)
                    _instance = new ObjectFactory();
                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// Folder names are appended straight to the search path to form ignored prefixes, such as
        /// "&lt;app&gt;\bin". This relies on the search path ending with a separator.
        /// </summary>
        private readonly string[] _blackListForComponentsLocation = { "bin", "App_Data", "obj", "packages" };
        private readonly string[] _blackListPathParts = { @"zenvaLix\Apps" };

        /// <summary>
        /// Protected constructor, singleton
        /// </summary>
        protected ObjectFactory()
        {
        }

        protected WindsorContainer _container;

        /// <summary>
        /// Gets the Windsor container
        /// </summary>
        protected WindsorContainer Container
        {
            get
            {
                // The container is built on first use, and the config file is chosen then.
                return _container ?? (_container = GetContainer());
            }
        }

        /// <summary>
        /// Only works after Container has been used once, because _container is null until then.
        /// After the call, resolves go to the child container, which can still fall back to the old
        /// container as its parent.
        /// </summary>
        public void AddChildContainer(WindsorContainer childContainer)
        {
            _container.AddChildContainer(childContainer);
            _container = childContainer;
        }

        /// <summary>
        /// Resolves the requested component
        /// </summary>
        /// <typeparam name="T">The component type or interface of the component to retrieve</typeparam>
        /// <returns>A registered implementation of the requested type</returns>
        public virtual T Resolve<T>()
        {
            return Container.Resolve<T>();
        }

        /// <summary>
        /// Resolves the requested component by its type
        /// </summary>
        /// <param name="type">The component type or interface of the component to retrieve</param>
        /// <returns>A registered implementation of the requested type</returns>
        public virtual object Resolve(Type type)
        {
            return Container.Resolve(type);
        }

        /// <summary>
        /// Gets the service ids for a registered service
        /// </summary>
        /// <typeparam name="T">The type or interface of the service</typeparam>
        /// <returns>Services</returns>
        public virtual IEnumerable<string> GetServiceIdsFor<T>()
        {
            return RegisteredServicesFor(typeof (T));
        }


        /// <summary>
        /// Gets the registered servicesFor a service
        /// </summary>
        /// <param name="serviceType">The type to use to find registered services</param>
        /// <returns>A list of service names</returns>
        public virtual IEnumerable<string> RegisteredServicesFor(Type serviceType)
        {
            return
                Container.Kernel.GetAssignableHandlers(serviceType).Select(x => x.ComponentModel.Name).ToList();
        }

        /// <summary>
        /// Gets the component models registered for a service
        /// </summary>
        /// <param name="serviceType">The type to use to find registered components</param>
        /// <returns>The component models, each with its name (the service id) and implementation</returns>
        public virtual IEnumerable<ComponentModel> GetRegisteredComponentsFor(Type serviceType)
        {
            return Container.Kernel.GetAssignableHandlers(serviceType).Select(x => x.ComponentModel).ToList();
        }

        /// <summary>
        /// Resolves the requested named component
        /// </summary>
        /// <typeparam name="T">The type or interface of the component to retrieve</typeparam>
        /// <param name="id">The name of the registered component to retrieve</param>
        /// <returns>A registered implementation of the requested type</returns>
        public virtual T Resolve<T>(string id)
        {
            return Container.Resolve<T>(id);
        }

        /// <summary>
        /// Resolves all registered instances of a type
        /// </summary>
        /// <typeparam name="T">The type or interface of the component to retrieve</typeparam>
        /// <returns>An array of type T containing all registered instances of the requested type</returns>
        public virtual IEnumerable<T> ResolveAll<T>()
        {
            return Container.ResolveAll<T>();
        }

        /// <summary>
        /// Create the default container by looking at a config file
        /// </summary>
        /// <returns>A Windsor container</returns>
        private WindsorContainer GetContainer()
        {
            // Config sources in priority order: the explicit app setting, then
            // Configuration/Components.config under the configured base directory, then a search
            // of the application folder.
            return new ExtendedWindsorContainer(GetConfiguredConfig() ?? GetConfigurationFromBaseDirectory() ?? AutoDiscoverConfig());
        }

        private string GetConfiguredConfig()
        {
            string componentsConfig = ConfigurationManager.AppSettings["ZenvaLixComponentsConfig"];
            // "(auto)" has the same effect as leaving the setting out.
            if (string.IsNullOrEmpty(componentsConfig) || componentsConfig == "(auto)")
                return null;
            return componentsConfig;
        }

        private string GetBaseDirectory()
        {
            string basePath = ConfigurationManager.AppSettings["ZenvaLixAppDomainBaseDirectory"];
            if (string.IsNullOrEmpty(basePath))
                return string.Empty;
            return basePath;
        }

        private string GetConfigurationFromBaseDirectory()
        {
            string basePath = GetBaseDirectory();
            if (string.IsNullOrWhiteSpace(basePath))
                return null;
            string path = basePath + "/Configuration/Components.config";
            if (!File.Exists(path))
                return null;
            return path;
        }

        /// <summary>
        /// Throws ConfigurationErrorsException when no components.config is found, or when every
        /// one found lies in an ignored folder. Otherwise the first remaining path in GetFiles
        /// order is used.
        /// </summary>
        protected string AutoDiscoverConfig()
        {
            var pathFilterer = new PathFilterer();

            string basePath = FindSearchPath();
            IList<string> possibleConfigFilePaths = FindFilesFromSearchPath(basePath);
            IList<string> ignoredFolders = ConstructIgnoredPaths(basePath);
            string exceptionMessage = string.Format("Could not autodiscover 'components.config'. Make sure it's present in the application folder '{0}' or in a sub folder. Paths ignored '{1}'", basePath, string.Join(", ", ignoredFolders.Select(x => string.Format("'{0}'", x))));

            if (NoPossibleConfigPathsWereFound(possibleConfigFilePaths))
                throw new ConfigurationErrorsException(exceptionMessage);

            possibleConfigFilePaths = pathFilterer.Filter(ignoredFolders, possibleConfigFilePaths);
            possibleConfigFilePaths = pathFilterer.FilterPathParts(_blackListPathParts, possibleConfigFilePaths, basePath);

            if (!possibleConfigFilePaths.Any())
                throw new ConfigurationErrorsException(exceptionMessage);

            return possibleConfigFilePaths.FirstOrDefault();
        }

        private bool NoPossibleConfigPathsWereFound(IList<string> possibleConfigFilePaths)
        {
            return possibleConfigFilePaths == null || !possibleConfigFilePaths.Any();
        }

        private IList<string> ConstructIgnoredPaths(string searchPath)
        {
            return _blackListForComponentsLocation.Select(x => searchPath + x).ToList();
        }

        private IList<string> FindFilesFromSearchPath(string searchPath)
        {
            return Directory.GetFiles(searchPath, "components.config", SearchOption.AllDirectories).ToList();
        }

        private string FindSearchPath()
        {
            // Under ASP.NET the application root is searched; otherwise the folder of the
            // executing assembly.
            return System.Web.Hosting.HostingEnvironment.IsHosted
                       ? System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath
                       : Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        }
    }
}
