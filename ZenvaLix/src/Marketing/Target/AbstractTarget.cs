/*
 * Declares an empty abstract base class that PurchaseOrderTarget derives from.
 */
namespace ZenvaLix.Marketing.Target
{
    public abstract class AbstractTarget
    {
    }
}
