/*
 * Builds a Windsor container whose kernel uses the extended component model builder, configures it
 * from an XML file, and fails at startup when Windsor's diagnostics report potentially
 * misconfigured components. The kernel is created before the base constructor runs, so every
 * registration passes through the builder's contributors. List resolution and the custom
 * conversion manager are added before the XML is interpreted, and the installer runs after it. An
 * app setting can skip the final diagnostic check.
 */
using System;
using System.Configuration;
using Castle.Core.Resource;
using Castle.MicroKernel;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.MicroKernel.SubSystems.Conversion;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;
using Castle.Windsor.Diagnostics;
using Castle.Windsor.Installer;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.Infrastructure
{
    /// <summary>
    /// A custom windsor container for Zenvalix
    /// </summary>
    internal class ExtendedWindsorContainer : global::Castle.Windsor.WindsorContainer
    {  
        /// <summary>
        /// Initializes a new instance of the ExtendedWindsorContainer class
        /// </summary>
        /// <param name="xmlFilePath">The path to the Windsor xml file</param>
        public ExtendedWindsorContainer(string xmlFilePath)
            : base(CreateKernel(), new DefaultComponentInstaller())
        {
            // Only null is rejected here; an empty path goes on to FileResource.
            if (xmlFilePath == null)
            {
                throw new ArgumentException("xmlFilePath");
            }

            // Lets dependencies of list type receive every registered implementation.
            this.Kernel.Resolver.AddSubResolver(new ListResolver(this.Kernel));

            // The conversion manager is replaced before the XML is processed, so configuration
            // values are converted with it.
            this.Kernel.AddSubSystem(SubSystemConstants.ConversionManagerKey, new ExtendedDefaultConversionManager());

            var resource = new FileResource(xmlFilePath);

            new CustomXmlInterpreter(resource).ProcessResource(resource, this.Kernel.ConfigurationStore, this.Kernel);

            // Turns the interpreted configuration into registrations through the installer given
            // to the base constructor, so it must come after ProcessResource.
            this.RunInstaller();

            bool shouldDisableCheckForPotentiallyMisconfiguredComponents;
            // TryParse leaves false when the setting is missing or unparsable, so the check runs
            // unless the value parses as true.
            bool.TryParse(ConfigurationManager.AppSettings["zenvaLix:DisableCheckForPotentiallyMisconfiguredComponents"], out shouldDisableCheckForPotentiallyMisconfiguredComponents);

            if (shouldDisableCheckForPotentiallyMisconfiguredComponents)
                return;

            CheckForPotentiallyMisconfiguredComponents(this.Kernel);
        }

        private static IKernel CreateKernel()
        {
            var kernel = new DefaultKernel();
            kernel.ComponentModelBuilder = new ExtendedComponentBuilder(kernel);
            return kernel;
        }

        private static void CheckForPotentiallyMisconfiguredComponents(IKernel kernel)
        {
            // Collects the handlers that the diagnostics subsystem reports as potentially
            // misconfigured.
            var potentiallyMisconfiguredComponents = ((IDiagnosticsHost)kernel.GetSubSystem(SubSystemConstants.DiagnosticsKey)).GetDiagnostic<IPotentiallyMisconfiguredComponentsDiagnostic>().Inspect();
            
            if (potentiallyMisconfiguredComponents.Length > 0)
            {
                var exceptionMessage = new System.Text.StringBuilder();
                // The inspector writes each handler's dependency details into the one builder, so
                // a single exception lists every reported component.
                var dependencyInspector = new Castle.MicroKernel.Handlers.DependencyInspector(exceptionMessage);

                foreach (var handler in potentiallyMisconfiguredComponents)
                {
                    ((Castle.MicroKernel.Handlers.IExposeDependencyInfo)handler).ObtainDependencyDetails(dependencyInspector);
                }

                throw new InvalidOperationException(exceptionMessage.ToString());
            }
        }
    }
}
