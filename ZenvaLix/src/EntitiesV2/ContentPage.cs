/*
 * Plain data holder for a content page's Id, name and path.
 */
namespace ZenvaLix.EntitiesV2
{
    public class ContentPage
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }

        public ContentPage()
        {
        }
    }

}
