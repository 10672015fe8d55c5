/*
 * Field of a plain definition; it adds nothing to the shared base field shape.
 */
namespace ZenvaLix.Umbraco7.UaaS.Items
{
    public class DefinitionFieldItem : BaseDefinitionFieldItem
    {
    }
}
