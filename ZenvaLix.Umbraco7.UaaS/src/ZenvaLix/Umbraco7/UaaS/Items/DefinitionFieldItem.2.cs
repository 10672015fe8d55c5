/*
 * Definition field with no members beyond the shared base; DefinitionExtractor consumes it.
 */
namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public class DefinitionFieldItem : BaseDefinitionFieldItem
    {
    }
}
