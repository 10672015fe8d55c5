/*
 * Names the type whose definitions are requested.
 */
namespace ZenvaLix.Catalog.Models
{
    public class DefinitionsForTypeQueryArgs
    {
        public string Type { get; set; }
    }
}
