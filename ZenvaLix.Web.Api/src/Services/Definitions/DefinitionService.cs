/*
 * Reads and edits the inheritance graph between product definitions. Get loads the definitions
 * that are not deleted, with their fields. It turns each one into a node with its field names and
 * inheritance level, and each relation into an edge from parent to child. Post takes the edited
 * graph back: edges with id "0" become new relations on the child definition, and stored relations
 * whose id is missing from the edges are removed. All definitions are then saved. The service
 * carries authentication, settings-role and no-cache attributes.
 */
using NHibernate.Linq;
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using Edge = ZenvaLix.Web.Api.Model.Edge;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Web.Api.Attributes.ResponseFilterAttribute;
using ZenvaLix.Web.Api.AuthenticateAttributes;

namespace ZenvaLix.Web.Api.Services.Definitions
{
    [Route("/Definitions/UpdateDefinitionGraph")]
    public class UpdateDefinitionGraphRequest:IReturnVoid
    {
        public Model.DefinitionGraph DefinitionGraph { get; set; }
    }

    [Route("/Definitions/Definitiongraph")]
    public class DefinitionGraphRequest : IReturn<Model.DefinitionGraph>
    {
    }

    [IsAuthenticated]
    [IsInRole(typeof(SettingsRole))]
    [NoCache]
    public class DefinitionService : Service, IWebService
    {
        private readonly IRepository<ProductDefinition> _productDefinitionRepository;
        private readonly IResourceManager _resourceManager;

        public DefinitionService(IRepository<ProductDefinition> productDefinitionRepository, IResourceManager resourceManager)
        {
            _productDefinitionRepository = productDefinitionRepository;
            _resourceManager = resourceManager;
        }

        public void Post(UpdateDefinitionGraphRequest request)
        {
            var definitionGraph = request.DefinitionGraph;
            // Loads every definition, with no deleted filter, so edges that point at any stored
            // definition can be resolved.
            var definitions = _productDefinitionRepository.Select().ToList();

            // Flattens all existing relations so they can be compared by id with the submitted
            // edges. A stored relation counts as removed when no edge carries its id, so an empty
            // edge list removes every relation.
            var productDefinitionsRelations = definitions.SelectMany(x => x.ProductDefinitionRelations).ToList();
            // An id of "0" marks an edge the client has just created.
            var newRelations = definitionGraph.Edges.Where(x => x.Id == "0").ToList();
            // Find Removed Relations
            var removedRelations = productDefinitionsRelations.Where(x => definitionGraph.Edges.All(y => y.Id.ToString() != x.ProductDefinitionRelationId.ToString())).ToList();

            // Add New Relations to productDefinition instances
            foreach (var newRelation in newRelations)
            {
                // First throws if no definition has the edge's To or From id. To is the child that
                // owns the relation, and From is its parent.
                var productDefinition = definitions.First(x => x.ProductDefinitionId.ToString() == newRelation.To);
                var parentDefinition = definitions.First(x => x.ProductDefinitionId.ToString() == newRelation.From);
                // For example, edge {Id "0", From "3", To "7"} adds to definition 7 a relation
                // whose parent is definition 3.
                productDefinition.ProductDefinitionRelations.Add(new ProductDefinitionRelation
                {
                    ParentProductDefinition = parentDefinition,
                    ProductDefinition = productDefinition
                });
            }

            // Removed Removed Relations
            foreach (var removedRelation in removedRelations)
            {
                // A relation is removed from the collection of the definition that owns it, the
                // same side that new relations are added to.
                var definition = removedRelation.ProductDefinition;
                definition.ProductDefinitionRelations.Remove(removedRelation);
            }

            // One save call after both loops writes the additions and removals together.
            _productDefinitionRepository.Save(definitions);
        }

        public Model.DefinitionGraph Get(DefinitionGraphRequest request)
        {
            // FetchMany loads the fields together with the definitions, so building the nodes can
            // read the field names straight away.
            var productDefinitions =
                _productDefinitionRepository.Select()
                    .FetchMany(x => x.ProductDefinitionFields)
                    .Where(x => !x.Deleted)
                    .ToList();

            return new Model.DefinitionGraph
                {
                    Nodes = productDefinitions.Select(ConvertToDefinitionGraphDefinition).ToList(),
                    Edges = GetEdgesFromDefinitions(productDefinitions)
                };
        }

        /// <summary>
        /// Builds one edge per stored relation. From is the parent's id, To is the owning
        /// definition's id, and Id is the relation's id. Post uses that Id to spot removed
        /// relations.
        /// </summary>
        private IList<Model.Edge> GetEdgesFromDefinitions(List<ProductDefinition> productDefinitions)
        {
            var result = new List<Model.Edge>();
            var text = _resourceManager.GetLocalizedText("Admin", "has_fields_from");
            foreach (var productDefinition in productDefinitions)
            {
                foreach (var productDefinitionRelation in productDefinition.ProductDefinitionRelations)
                    result.Add(new Model.Edge {From = productDefinitionRelation.ParentProductDefinition.ProductDefinitionId.ToString(), To = productDefinition.ProductDefinitionId.ToString(), Id = productDefinitionRelation.ProductDefinitionRelationId.ToString() });
            }

            return result;
        }

        /// <summary>
        /// Every node gets the same white background and black border.
        /// </summary>
        private Model.Definition ConvertToDefinitionGraphDefinition(ProductDefinition definition)
        {
            return new Model.Definition()
                       {
                           Label = definition.Name,
                           Fields = definition.ProductDefinitionFields.Select(x => x.Name).ToList(),
                           Id = definition.ProductDefinitionId.ToString(),
                           Level = GetInheritanceLevelForProductDefinition(definition).ToString(),
                           Color = new Model.Color()
                                        {
                                            Background = "white",
                                            Border = "black"
                                        }
                       };
        }

        /// <summary>
        /// Computes the level recursively: 0 when there is no parent, otherwise one more than the
        /// highest parent level. For example, A with no parent is 0 and B under A is 1. C with
        /// parents A and B gets max(0, 1) + 1, which is 2.
        /// </summary>
        private int GetInheritanceLevelForProductDefinition(ProductDefinition definition)
        {
            return !definition.GetParentDefinitions().Any() ? 0 : definition.ProductDefinitionRelations.Max(x => (GetInheritanceLevelForProductDefinition(x.ParentProductDefinition))) + 1;
        }
    }
}
