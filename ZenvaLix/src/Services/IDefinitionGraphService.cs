/*
 * Builds a DefinitionGraph, either for products or for a definition type given as an int.
 */
using ZenvaLix.Services.Models;

namespace ZenvaLix.Services
{
    public interface IDefinitionGraphService
    {
        DefinitionGraph BuildProductDefinitionGraph();
        DefinitionGraph BuildDefinitionGraph(int definitionType);
    }
}
