/*
 * Decides whether a definition may inherit from a proposed set of parents. OkToAddRelation first
 * rejects inheritance that would form a cycle. It then rejects any field name that would reach the
 * target or one of its descendants from two different field objects. Name clashes are found by
 * building a name-to-field map from the target and the new parents, then comparing it with every
 * definition that inherits from the target. A failure returns false with a localized Admin
 * message, and the first problem found wins.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2.Definitions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Catalog.Validation
{
    public class DefinitionValidatorInheritanceIsAllowed : IDefinitionValidatorInheritanceIsAllowed
    {
        private readonly IResourceManager _resourceManager;

        /// <summary>
        /// The parameterless constructor resolves the resource manager from the global
        /// ObjectFactory.
        /// </summary>
        public DefinitionValidatorInheritanceIsAllowed() : this(ObjectFactory.Instance.Resolve<IResourceManager>())
        {
        }

        public DefinitionValidatorInheritanceIsAllowed(IResourceManager resourceManager)
        {
            _resourceManager = resourceManager;
        }

        public bool OkToAddRelation(IDefinition target,
            IEnumerable<IDefinition> parents, IEnumerable<IDefinition> allDefinitions, out string message)
        {
            // With no parents nothing can clash or form a cycle, so the relation is accepted.
            if (!parents.Any())
            {
                message = string.Empty;
                return true;
            }

            if (ThereAreCyclesInInheritanceTree(target, parents, out message))
                return false;

            if (ThereAreCommonNamesInInheritanceTree(target, parents, allDefinitions, out message))
                return false;

            return true;
        }

        private bool ThereAreCommonNamesInInheritanceTree(IDefinition target, IEnumerable<IDefinition> parents, IEnumerable<IDefinition> allDefinitions, out string message)
        {
            // Starts from the target's fields whose names do not appear on its current parents.
            var fieldDefinitions = BuildDictionaryWithFieldDefinitionsLocatedDirectlyOnTheTargetDefinition(target);

            foreach (var p in parents)
            {
                foreach (var fieldDefinition in p.GetDefinitionFields())
                {
                    if (fieldDefinitions.ContainsKey(fieldDefinition.Name))
                    {
                        // Both operands are interface-typed, so == compares references; the same
                        // field object reached through two paths is not a clash.
                        if (fieldDefinition== fieldDefinitions[fieldDefinition.Name])
                                continue;

                        // Example: target T has its own field Color and a proposed parent P
                        // defines a different Color field, so the message names Color.
                        message = string.Format(_resourceManager.GetLocalizedText("Admin", "duplicate_name_inheritance_error_message"), fieldDefinition.Name);
                        return true;
                    }
                    // Adding each parent's names lets two proposed parents with distinct fields of
                    // the same name clash with each other.
                    fieldDefinitions.Add(fieldDefinition.Name, fieldDefinition);
                }
            }

            // Descendants would inherit these names through the target, so each one is checked
            // against the combined map.
            var allInheritingDefinitions = FindAllDefinitionsInhertingFromTarget(target, allDefinitions);

            foreach (var inheritingDefinition in allInheritingDefinitions)
            {
                if (ThereAreCommonNames(inheritingDefinition, fieldDefinitions, out message))
                    return true;
            }
            message = string.Empty;
            return false;
        }

        private bool ThereAreCommonNames(IDefinition inheritingDefinition,
            Dictionary<string, IDefinitionField> fieldDefinitions, out string message)
        {
            // A descendant's field matches only when it is the very object in the map; any other
            // field with that name is a clash.
            foreach (var fieldDefinition in inheritingDefinition.GetDefinitionFields())
            {
                if (fieldDefinitions.ContainsKey(fieldDefinition.Name)
                    && (fieldDefinitions[fieldDefinition.Name] != fieldDefinition))
                {
                    message = string.Format(_resourceManager.GetLocalizedText("Admin", "duplicate_name_inheritance_error_message"), fieldDefinition.Name);
                    return true;
                }
            }

            message = string.Empty;
            return false;
        }

        private IEnumerable<IDefinition> FindAllDefinitionsInhertingFromTarget(IDefinition target,
            IEnumerable<IDefinition> allDefinitions)
        {
            var allDefinitionsHash = new HashSet<IDefinition>();
            var knownChildren = new HashSet<IDefinition>();

            foreach (var allDef in allDefinitions)
            {
                allDefinitionsHash.Add(allDef);
            }

            foreach (var def in allDefinitionsHash)
            {
                CheckIfAncestorOrSelfInheritsFromTarget(def, target, allDefinitionsHash, knownChildren);
            }

            return knownChildren.ToList();
        }

        /// <summary>
        /// Recursively follows parent links upward and adds each definition found to reach the
        /// target to knownChildren. That set also acts as a memo, so a shared ancestor already
        /// proven is not walked again. The target returns true without being added, so it is not
        /// counted among its own descendants. Every parent is visited instead of stopping at the
        /// first hit.
        /// </summary>
        private bool CheckIfAncestorOrSelfInheritsFromTarget(IDefinition current, IDefinition target, HashSet<IDefinition> unknownRelation, HashSet<IDefinition> knownChildren)
        {
            if (current == target)
                return true;

            bool hasInherited = false;

            foreach (var p in current.GetParentDefinitions())
            {
                if (knownChildren.Contains(p) || !unknownRelation.Contains(p) || CheckIfAncestorOrSelfInheritsFromTarget(p, target, unknownRelation, knownChildren))
                    hasInherited = true;
            }

            if (hasInherited) knownChildren.Add(current);
            return hasInherited;

        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the target has two fields with the same name.
        /// </summary>
        private static Dictionary<string, IDefinitionField> BuildDictionaryWithFieldDefinitionsLocatedDirectlyOnTheTargetDefinition(IDefinition target)
        {
            var dictionaryWithFieldDefinitionsLocatedDirectlyOnTheTargetDefinition = new Dictionary<string, IDefinitionField>();
            foreach (var fieldDefinition in target.GetDefinitionFields())
            {
                dictionaryWithFieldDefinitionsLocatedDirectlyOnTheTargetDefinition.Add(fieldDefinition.Name, fieldDefinition);
            }

            // Names present on any existing parent are removed, leaving only names not found on
            // the current parents.
            foreach (var parentDefinition in target.GetParentDefinitions())
            {
                foreach (var fieldDefinition in parentDefinition.GetDefinitionFields())
                {
                    if (dictionaryWithFieldDefinitionsLocatedDirectlyOnTheTargetDefinition.ContainsKey(fieldDefinition.Name))
                    {
                        dictionaryWithFieldDefinitionsLocatedDirectlyOnTheTargetDefinition.Remove(fieldDefinition.Name);
                    }
                }
            }
            return dictionaryWithFieldDefinitionsLocatedDirectlyOnTheTargetDefinition;
        }

        private bool ThereAreCyclesInInheritanceTree(IDefinition target, IEnumerable<IDefinition> parents, out string message)
        {
            message = string.Empty;
            // The target is coloured in advance, so reaching it from a proposed parent's ancestry
            // means the new relation would close a loop.
            var colouredNodes = new HashSet<IDefinition> {target};
            foreach (var p in parents)
            {
                if (AncestorOrSelfAllreadyColoured(p, colouredNodes))
                {
                    // Example: target A with proposed parent B, whose own parent is A, reaches A
                    // again, and the message names B.
                    message = string.Format(_resourceManager.GetLocalizedText("Admin", "cyclic_inheritance_error_message"), p.Name);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Depth-first walk that colours nodes on the current path and uncolours them on the way
        /// back, so only the target and the active path stay coloured. A diamond, where two
        /// branches meet at one ancestor, is therefore not reported.
        /// </summary>
        private bool AncestorOrSelfAllreadyColoured(IDefinition self, HashSet<IDefinition> colouredNodes)
        {
            if (colouredNodes.Contains(self))
                return true;

            colouredNodes.Add(self);
            foreach (var parent in self.GetParentDefinitions())
            {
                if (AncestorOrSelfAllreadyColoured(parent, colouredNodes))
                    return true;
            }
            colouredNodes.Remove(self);

            return false;
        }
    }
}
