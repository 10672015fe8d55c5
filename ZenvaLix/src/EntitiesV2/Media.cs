/*
 * A concrete media item that adds nothing to the Id and Name it inherits.
 */
namespace ZenvaLix.EntitiesV2
{
    public class Media : MediaItem
    {
    }
}
