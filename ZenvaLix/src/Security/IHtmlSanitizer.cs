/*
 * Declares turning an HTML string into a sanitized string.
 */
namespace ZenvaLix.Security
{
    public interface IHtmlSanitizer
    {
        string Sanitize(string html);
    }
}
