/*
 * Builds a node-and-edge graph of definitions and their parent relations, either for all
 * non-deleted product definitions or for the non-deleted definitions of one definition type. Each
 * definition becomes a node carrying its name, field names and inheritance depth, and each parent
 * relation becomes an edge from parent to child. The two build methods have the same shape and
 * differ only in which overloads of the conversion and edge helpers they reach, chosen by the
 * element type of the loaded list.
 */
using System.Collections.Generic;
using System.Linq;

using NHibernate.Linq;

using ZenvaLix.EntitiesV2;
using ZenvaLix.Services.Models;
using Definition = ZenvaLix.EntitiesV2.Definition;

namespace ZenvaLix.Services.Impl {
  public class DefinitionGraphService : IDefinitionGraphService {
    readonly IRepository<ProductDefinition> _productDefinitionRepository;
    readonly IRepository<Definition> _definitionRepository;

    public DefinitionGraphService(IRepository<ProductDefinition> productDefinitionRepository, IRepository<Definition> definitionRepository) {
      _productDefinitionRepository = productDefinitionRepository;
      _definitionRepository = definitionRepository;
    }

    public DefinitionGraph BuildProductDefinitionGraph() {

      // FetchMany asks NHibernate to load the field collections along with the definitions; ToList
      // runs the query once, and the nodes and edges are then built from this in-memory list.
      var definitions = _productDefinitionRepository.Select()
        .FetchMany(x => x.ProductDefinitionFields)
        .Where(x => x.Deleted  == false).ToList();

      var graph = new DefinitionGraph {
        Nodes = definitions.Select(ConvertToDefinitionGraphDefinition).ToList(),
        Edges = GetEdgesFromDefinitions(definitions)
      };

      return graph;
    }

    public DefinitionGraph BuildDefinitionGraph(int definitionType)
    {
        var definitions = _definitionRepository.Select()
          .FetchMany(x => x.DefinitionFields)
          .Where(x => x.Deleted == false && x.DefinitionType.DefinitionTypeId == definitionType).ToList();

        var graph = new DefinitionGraph
        {
            Nodes = definitions.Select(ConvertToDefinitionGraphDefinition).ToList(),
            Edges = GetEdgesFromDefinitions(definitions)
        };

        return graph;
    }

    #region ProductDefinition specific 
    /// <summary>
    /// The colours are fixed, so every node gets a white background and a black border; Level is
    /// the inheritance depth written as a string.
    /// </summary>
    private Models.Definition ConvertToDefinitionGraphDefinition(ProductDefinition definition) {
      return new Models.Definition {
        Label = definition.Name,
        Fields = definition.ProductDefinitionFields.Select(x => x.Name).ToList(),
        Id = definition.ProductDefinitionId.ToString(),
        Level = GetInheritanceLevelForProductDefinition(definition).ToString(),
        Color = new Color {Background = "white", Border = "black"}
      };
    }

    /// <summary>
    /// Depth is 0 for a definition with no parents, otherwise one more than its deepest parent,
    /// found by recursing up each relation. Example: C inherits B, B inherits A, and C also
    /// inherits A directly, giving A=0, B=1 and C=max(1,0)+1=2. Results are not cached, so a shared
    /// ancestor is recomputed on each path that reaches it.
    /// </summary>
    private int GetInheritanceLevelForProductDefinition(ProductDefinition definition) {
      if(!definition.GetParentDefinitions().Any())
        return 0;

      return definition.ProductDefinitionRelations.Max(x => GetInheritanceLevelForProductDefinition(x.ParentProductDefinition)) + 1;
    }

    /// <summary>
    /// Produces one edge per relation of each loaded definition, pointing from parent id to child
    /// id and keyed by the relation id; Label is left unset.
    /// </summary>
    IList<Edge> GetEdgesFromDefinitions(List<ProductDefinition> productDefinitions) {

      var edges = new List<Edge>();

      foreach (var productDefinition in productDefinitions) {
        foreach (var productDefinitionRelation in productDefinition.ProductDefinitionRelations) {
          edges.Add(new Edge {
            From = productDefinitionRelation.ParentProductDefinition.ProductDefinitionId.ToString(),
            To = productDefinition.ProductDefinitionId.ToString(),
            Id = productDefinitionRelation.ProductDefinitionRelationId.ToString()
          });
        }
      }

      return edges;
    }
    #endregion

    #region Definition Specific

    private Models.Definition ConvertToDefinitionGraphDefinition(Definition definition)
    {
        return new Models.Definition
        {
            Label = definition.Name,
            Fields = definition.DefinitionFields.Select(x => x.Name).ToList(),
            Id = definition.DefinitionId.ToString(),
            Level = GetInheritanceLevelForDefinition(definition).ToString(),
            Color = new Color { Background = "white", Border = "black" }
        };
    }

    /// <summary>
    /// Uses the same depth rule as for product definitions, following DefinitionRelations to each
    /// parent.
    /// </summary>
    private int GetInheritanceLevelForDefinition(Definition definition)
    {
        if (!definition.GetParentDefinitions().Any())
            return 0;

        return definition.DefinitionRelations.Max(x => GetInheritanceLevelForDefinition(x.ParentDefinition))+1;
    }

    /// <summary>
    /// Mirrors the product-definition edge builder, taking the ids from DefinitionRelations and the
    /// definitions' DefinitionId.
    /// </summary>
    IList<Edge> GetEdgesFromDefinitions(List<Definition> productDefinitions)
    {

        var edges = new List<Edge>();

        foreach (var productDefinition in productDefinitions)
        {
            foreach (var productDefinitionRelation in productDefinition.DefinitionRelations)
            {
                edges.Add(new Edge
                {
                    From = productDefinitionRelation.ParentDefinition.DefinitionId.ToString(),
                    To = productDefinition.DefinitionId.ToString(),
                    Id = productDefinitionRelation.DefinitionRelationId.ToString()
                });
            }
        }

        return edges;
    }
    #endregion






  }
}
