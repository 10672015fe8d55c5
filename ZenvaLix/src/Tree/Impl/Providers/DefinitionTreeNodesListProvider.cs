/*
 * Resolves nodes whose type is the name of a definition type. The ids are parsed to integers and
 * queried through the definition repository. Each definition becomes a node that carries the
 * requested type string, its id, its name and a fixed icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Catalog;

namespace ZenvaLix.Tree.Impl.Providers
{
    public class DefinitionTreeNodesListProvider : ITreeNodesListProvider
    {
        private readonly IRepository<Definition> _definitionRepository;
        private readonly IRepository<DefinitionType> _definitionTypeRepository;

        public DefinitionTreeNodesListProvider(IRepository<Definition> definitionRepository, IRepository<DefinitionType> definitionTypeRepository)
        {
            _definitionRepository = definitionRepository;
            _definitionTypeRepository = definitionTypeRepository;
        }

        public bool Supports(string nodeType)
        {
            // This reads definition types from the repository on every call and compares names
            // case-insensitively, so any definition type name is accepted as a node type.
            return _definitionTypeRepository.Select().Any(x => x.Name.ToLower() == nodeType.ToLower());
        }

        public IList<ITreeNodeContent> GetNodes(string nodeType, IList<string> nodeIds)
        {
            // Convert.ToInt32 throws on a non-numeric id, because no TryParse guard runs first as
            // in ProductTreeNodesListProvider.
            var query = new DefinitionTreeViewByCategoryIdsQuery(nodeIds.Select(x => Convert.ToInt32(x)).ToList());
            
            return _definitionRepository.Select(query)
                .Select(x => ConvertToNodeContent(nodeType, x))
                .ToList();
        }

        /// <summary>
        /// The requested nodeType is passed back as the node type, so the node keeps the definition
        /// type name it was routed by.
        /// </summary>
        private ITreeNodeContent ConvertToNodeContent(string nodeType, Definition definition)
        {
            return new TreeNodeContent(nodeType, definition.DefinitionId)
            {
                Name = definition.Name,
                Icon = "map.png",
            };
        }
    }
}
