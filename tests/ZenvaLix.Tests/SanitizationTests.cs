using ZenvaLix.Infrastructure;
using ZenvaLix.Sanitization;
using ZenvaLix.Security;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>ZenvaLix.Sanitization: the HTML sanitizer and the text sanitizer the site's configuration registers.</summary>
    [Collection("database")]
    public class SanitizationTests
    {
        [Fact]
        public void Html_keeps_its_markup_and_loses_its_scripts_and_event_handlers()
        {
            var html = new HtmlSanitizer().Sanitize("<p onclick=\"steal()\">Hi <b>there</b><script>steal()</script><a href=\"javascript:steal()\">x</a></p>");

            Assert.Equal("<p>Hi <b>there</b><a>x</a></p>", html);
        }

        [Fact]
        public void Text_input_is_kept_as_typed_for_encoding_on_output()
        {
            new Request("/");
            var sanitizer = ObjectFactory.Instance.Resolve<ITextSanitizer>();

            Assert.IsType<TextSanitizer>(sanitizer);
            Assert.Equal("Tom & Jerry <3", sanitizer.SanitizeInput("Tom & Jerry <3"));
        }
    }
}
