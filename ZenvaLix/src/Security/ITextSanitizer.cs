/*
 * Two string-to-string passes over text, one for input and one for output.
 */
namespace ZenvaLix.Security
{
    public interface ITextSanitizer
    {
        string SanitizeInput(string text);
        string SanitizeOutput(string text);
    }
}
