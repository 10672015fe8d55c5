using System.Linq;
using Castle.Core;
using Castle.Core.Internal;
using Castle.MicroKernel;
using Castle.MicroKernel.ModelBuilder;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.Infrastructure
{
    /// <summary>
    /// Component builder for Zenvalix
    /// </summary>
    internal class ExtendedComponentBuilder : DefaultComponentModelBuilder
    {
        /// <summary>
        /// Initializes a new instance of the ExtendedComponentBuilder class
        /// </summary>
        /// <param name="kernel">The kernel to create the component from</param>
        public ExtendedComponentBuilder(IKernel kernel) : base(kernel)
        {
        }

        /// <summary>
        /// Initializes the contributors
        /// </summary>
        protected override void InitializeContributors()
        {
            base.InitializeContributors();

            // These run after the default contributors, so their lifestyle and dependency settings
            // override what the defaults derived.
            this.AddContributor(new AutoLifestyleComponentContributor());
            this.AddContributor(new MandatoryContributeComponentModelConstruction());
            
        }
    }

    /// <summary>
    /// LifeStyle contributor for Zenvalix
    /// </summary>
    internal class AutoLifestyleComponentContributor : IContributeComponentModelConstruction
    {
        /// <summary>
        /// Assigns the lifestyle to the model
        /// </summary>
        /// <param name="kernel">A reference to the kernel</param>
        /// <param name="model">The component model</param>
        public void ProcessModel(IKernel kernel, ComponentModel model)
        {
            // Every component is given a scoped lifestyle bound to
            // HybridPerWebRequestTaskThreadScopeAccessor. This replaces whatever lifestyle the
            // component was registered with.
            model.LifestyleType = LifestyleType.Scoped; // HybridPerWebRequestTaskThread
            model.ExtendedProperties[Constants.ScopeAccessorType] = typeof(HybridPerWebRequestTaskThreadScopeAccessor);
        }
    }

    /// <summary>
    /// The constructor for Mandatory dependencies. Mandatory dependencies will throw an exception whenever Windsor can't resolve a registration for a property with one on it.
    /// </summary>
    internal class MandatoryContributeComponentModelConstruction : IContributeComponentModelConstruction
    {
        /// <summary>
        /// Assigns the MandatoryAttribute for use in Mandatory dependency
        /// </summary>
        /// <param name="kernel">A reference to the kernel</param>
        /// <param name="model">The ocmponent model</param>
        public void ProcessModel(IKernel kernel, ComponentModel model)
        {
            foreach (var property in model.Properties)
            {
                // Any property carrying MandatoryAttribute becomes a required dependency, so
                // resolving the component fails when that property cannot be satisfied.
                var haseMandatoryAttribute = property.Property.GetCustomAttributes(true).Any(x => x is MandatoryAttribute);

                if (haseMandatoryAttribute)
                {
                    property.Dependency.IsOptional = false;
                }
            }
        }
    }
}
