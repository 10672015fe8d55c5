/*
 * Resolves the HTML and text sanitizers from the object factory inside a request and checks one
 * input for each. The HTML one strips the script element, the onclick attribute and the javascript
 * href while keeping the p, b and a tags. The text one returns "Tom & Jerry <3" unchanged.
 */
using ZenvaLix.Infrastructure;
using ZenvaLix.Security;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>The HTML sanitizer (ZenvaLix.Sanitization) and the text sanitizer (ZenvaLix.SystemWeb) the site's configuration registers.</summary>
    [Collection("database")]
    public class SanitizationTests
    {
        [Fact]
        public void Html_keeps_its_markup_and_loses_its_scripts_and_event_handlers_and_text_is_kept_as_typed()
        {
            new Request("/");
            var html = ObjectFactory.Instance.Resolve<IHtmlSanitizer>().Sanitize("<p onclick=\"steal()\">Hi <b>there</b><script>steal()</script><a href=\"javascript:steal()\">x</a></p>");

            Assert.Equal("<p>Hi <b>there</b><a>x</a></p>", html);
            Assert.Equal("Tom & Jerry <3", ObjectFactory.Instance.Resolve<ITextSanitizer>().SanitizeInput("Tom & Jerry <3"));
        }
    }
}
