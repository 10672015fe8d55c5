/*
 * An abstract base for media entries that gives each one a string Id and a Name.
 */
namespace ZenvaLix.EntitiesV2
{
    public abstract class MediaItem
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
