/*
 * Checks whether a field name can be added to a definition without clashing with a field of that
 * name already visible on the definition, or defined on any definition that inherits from it.
 * Candidate descendants come from the definitions supplied at construction, and error texts come
 * from the Admin localized resources.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Catalog.Validation
{
    public class DefinitionValidatorNameIsUnique : IDefinitionValidatorNameIsUnique
    {
        /// <summary>
        /// Searched on every call, so a lazily evaluated sequence is enumerated again each time.
        /// </summary>
        private readonly IEnumerable<IDefinition> _definitions;
        private readonly IResourceManager _resourceManager;

        public DefinitionValidatorNameIsUnique(IEnumerable<IDefinition> definitions, IResourceManager resourceManager)
        {
            _definitions = definitions;
            _resourceManager = resourceManager;
        }

        public DefinitionValidatorNameIsUnique(IEnumerable<IDefinition> definitions) : this(definitions, ObjectFactory.Instance.Resolve<IResourceManager>())
        {
        }

        public bool NameIsUnique(string name, IDefinition definition, out string errorMessage)
        {
            Guard.Against.NullArgument(definition, "parameter \'definition\' cannot be null");

            if (AncestorOrSelfContainsFieldWithName(name, definition))
            {
                errorMessage = string.Format(_resourceManager.GetLocalizedText("Admin", "duplicate_name_on_parent_error_message"), name);
                return false;
            }

            // Only definitions that already have a field with this name are walked; if one is the
            // target or descends from it, the name is reported as taken on a child.
            foreach (var allDefinitionWithInheritance in _definitions.Where(d => d.GetDefinitionFields().Any(f => f.Name == name)))
            {
                if (ParentsOrSelfContains(allDefinitionWithInheritance, definition))
                {
                    errorMessage = string.Format(_resourceManager.GetLocalizedText("Admin", "duplicate_name_on_child_error_message"), name);
                    return false;
                }
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Walks parent links recursively using Equals and returns true when target is self or any
        /// ancestor.
        /// </summary>
        bool ParentsOrSelfContains(IDefinition self, IDefinition target)
        {
            Guard.Against.NullArgument(self);

            if (self.Equals(target))
                return true;

            return self.GetParentDefinitions().Any(parent => ParentsOrSelfContains(parent, target));
        }

        /// <summary>
        /// GetDefinitionFields includes the fields inherited from ancestors.
        /// </summary>
        private bool AncestorOrSelfContainsFieldWithName(string name, IDefinition definition)
        {
            return definition.GetDefinitionFields().Any(field => field.Name == name);
        }
    }
}
