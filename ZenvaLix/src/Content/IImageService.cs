/*
 * Declares a lookup returning an image as Content for a string id.
 */
namespace ZenvaLix.Content
{
    public interface IImageService
    {
        Content GetImage(string id);
    }
}
