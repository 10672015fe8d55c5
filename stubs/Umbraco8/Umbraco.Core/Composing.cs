// Stand-in for Umbraco 8's composition (Umbraco.Core.Composing; a CMS host, not rebuilt): at the application's start the
// host makes each composer found in the site's assemblies, lets it add its components to the composition, then makes
// each component once and initializes it; at the application's end it terminates them. Current holds the host's
// services.
using System;
using System.Collections.Generic;
using Umbraco.Core.Services;

namespace Umbraco.Core.Composing
{
    public interface IComponent
    {
        void Initialize();

        void Terminate();
    }

    public interface IComposer
    {
        void Compose(Composition composition);
    }

    /// <summary>A composer that adds one component.</summary>
    public abstract class ComponentComposer<TComponent> : IComposer where TComponent : IComponent
    {
        public virtual void Compose(Composition composition)
        {
            composition.Components().Append<TComponent>();
        }
    }

    public class Composition
    {
        private readonly ComponentCollectionBuilder _components = new ComponentCollectionBuilder();

        public ComponentCollectionBuilder Components()
        {
            return _components;
        }
    }

    public class ComponentCollectionBuilder
    {
        private readonly List<Type> _types = new List<Type>();

        public ComponentCollectionBuilder Append<T>() where T : IComponent
        {
            if (!_types.Contains(typeof(T)))
            {
                _types.Add(typeof(T));
            }
            return this;
        }

        /// <summary>One instance of each component, in the order they were added.</summary>
        public IList<IComponent> CreateComponents()
        {
            return _types.ConvertAll(x => (IComponent)Activator.CreateInstance(x));
        }
    }

    public static class Current
    {
        private static ServiceContext _services = new ServiceContext();

        public static ServiceContext Services
        {
            get { return _services; }
        }
    }
}
