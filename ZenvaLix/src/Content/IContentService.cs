/*
 * Declares a lookup returning a Content item for a string identifier.
 */
namespace ZenvaLix.Content
{
    public interface IContentService
    {
        Content GetContent(string contentId);
    }
}
