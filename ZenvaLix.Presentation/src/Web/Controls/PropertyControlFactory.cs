using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Presentation.Web.Controls
{
	/// <summary>
	/// This class is used when generating edit controls for dynamic attribute values.
	/// The class unifies that it is possible to create edit-controls for arbitrary types, 
	/// which can be registered through a custom configuration.
	/// <para>
	/// When the classes receives a definition-relation, it will look through all control-factories to find one,
	/// which supports the data type of the relation.
	/// </para>
	/// </summary>
	public class PropertyControlFactory : IPropertyControlFactory, IControlAdapter
	{
        /// <summary>
        /// Gets the control adapters.
        /// </summary>
        /// <value>The control adapters.</value>
        IList<IControlAdapter> ControlAdapters { get; set; }
        
        /// <summary>
        /// Gets the control factories.
        /// </summary>
        /// <value>The control factories.</value>
	    IList<IControlFactory> ControlFactories { get; set; }


        /// <summary>
        /// Control must be added to a page, in order to inject client script.
        /// </summary>
        /// <value>The page.</value>
        public Page Page { get; set; }
        
        /// <summary>
        /// Lists definitions for all registered IControlFactory services, sorted by name. A factory
        /// that is also an IEnumerable&lt;DataTypeDefinition&gt; adds all its definitions. Any
        /// other factory adds one definition named after its service id with "ControlFactory"
        /// removed, so "TextControlFactory" becomes "Text". Duplicate names are kept.
        /// </summary>
        public IEnumerable<DataTypeDefinition> GetAvailableDefinitions()
        {
            var controlFactoryNames = ObjectFactory.Instance.GetServiceIdsFor<IControlFactory>();
            
            var definitions = new List<DataTypeDefinition>();

            foreach (var controlFactoryName in controlFactoryNames)
            {
                var dataTypes = ObjectFactory.Instance.Resolve<IControlFactory>(controlFactoryName) as IEnumerable<DataTypeDefinition>;

                if (dataTypes != null)
                    definitions = definitions.Concat(dataTypes).ToList();
                else
                {
                    var name = controlFactoryName.Replace("ControlFactory", "");
                    definitions.Add(new DataTypeDefinition(name));
                    
                }
            }

            return definitions.OrderBy(x => x.Name);
        }

	    public PropertyControlFactory(IList<IControlAdapter> controlAdapters, IList<IControlFactory> controlFactories)
	    {
            // Both lists are reversed, so the last registration is tried first. A later factory or
            // adapter for the same type therefore takes precedence over an earlier one.
            ControlAdapters = controlAdapters.Reverse().ToList();
            ControlFactories = controlFactories.Reverse().ToList();
	    }

		/// <summary>
		/// Exception is thrown if no control factory supports the attribute-definition.
		/// </summary>
		/// <param name="property"></param>
		/// <returns></returns>
		public virtual Control GetControl(IProperty property)
		{
			Guard.Against.NullArgument(property);
			
			var fieldDefinition = property.GetDefinitionField();
			Guard.Against.NullArgument(fieldDefinition);
			Guard.Against.NullArgument(fieldDefinition.DataType);

            // The first match in reversed registration order wins.
            var controlFactory = ControlFactories.FirstOrDefault(x => x.Supports(fieldDefinition.DataType));
            if (controlFactory != null) 
			{
				// The script is registered before the control is built. This needs Page to be set,
				// or InvalidOperationException is thrown.
				RegisterScriptBlock(property, controlFactory);
				
				return controlFactory.GetControl(property);
			}

            throw new NotSupportedException("Could not find a control factory which supports data type '{0}'. Please register a new IControlFactory in DataTypes.config which supports the data type.".FormatWith(fieldDefinition.DataType.Name));
		}

        
        /// <summary>
        /// Discovers whether any of the control adapters adapts the given control. 
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public bool Adapts(Control control)
        {
            // Uses the same ordered list as GetValue, so both agree on which adapter applies.
            return ControlAdapters.Any(x => x.Adapts(control));
        }

	    /// <summary>
		/// This method of GetValue overloads the getvalue method from the IControlAdapter, 
        /// allowing us to pass in the control from which the method should look up the value. 
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns></returns>
		public virtual object GetValue(Control control)
		{
            if (!Adapts(control))
                throw new NotSupportedException("No control adapter found for '{0}'. Please add a new IControlAdapter, which adapts this type of control.".FormatWith(control.GetType()));

			// Takes the latest registered adapter that adapts the control.
			var adapter = ControlAdapters.First(x => x.Adapts(control));
			return adapter.GetValue(control);
		}

		private void RegisterScriptBlock(IProperty property, IControlFactory controlFactory)
		{
			var registerClientScript = controlFactory as IRequireScriptBlock;

			if (registerClientScript != null) {
				RegisterClientScriptBlock(property.GetDefinitionField().DataType, registerClientScript.GetScript());
			}
		}

		private void RegisterClientScriptBlock(DataType dataType, string script)
		{
			// The key depends only on the definition name, so each data type's script is emitted
			// once per page however many properties use it. For example, DefinitionName "Text"
			// gives "definition-Text".
			string key = "definition-" + dataType.DefinitionName;

			RegisterClientScriptBlock(key, script);
		}

		/// <summary>
		/// Only scripts, which have not previously been registered will be outputted to the client. 
		/// Scripts are compared by their key, which should be unique for each dynamic 
		/// attribute/control combination on the page. 
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="script">The script.</param>
		/// <exception cref="System.InvalidOperationException">Thrown if the Page-property has not been set.</exception>
		private void RegisterClientScriptBlock(string key, string script)
		{
			if(Page == null)
				throw new InvalidOperationException("{0}.Page property is not set. It's required to enable control factories to register client script.".FormatWith(GetType().Name));

			// Keyed by the page type. The final true makes ASP.NET wrap the script in script tags.
			if (!Page.ClientScript.IsClientScriptBlockRegistered(Page.GetType(), key))
				Page.ClientScript.RegisterClientScriptBlock(Page.GetType(), key, script, true);
		}
	}
}
