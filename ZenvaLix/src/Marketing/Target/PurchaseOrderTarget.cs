/*
 * An empty concrete subclass of AbstractTarget that adds no members.
 */
namespace ZenvaLix.Marketing.Target
{
    public class PurchaseOrderTarget : AbstractTarget
    {
    }
}
