/*
 * Each settings test builds an appSettings section, runs it in a fresh application domain and
 * resolves IGreeter there, so the Name that comes back shows which components configuration the
 * object factory chose. The last test checks how a framework version picks its match from a list.
 */
using Xunit;

namespace ZenvaLix.Infrastructure.Tests
{
    public interface IGreeter
    {
        string Name { get; }
    }

    public class Greeter : IGreeter
    {
        public string Name { get; set; }
    }

    public class ObjectFactoryTests
    {
        /// <summary>
        /// The settings are wrapped in an appSettings element, and IGreeter is resolved inside the
        /// new domain. Its Name, set by whichever configuration won, is the string each test
        /// compares.
        /// </summary>
        private static string ResolveGreeter(string appSettings)
        {
            return TestConfiguration.Run("<appSettings>" + appSettings + "</appSettings>", _ => ObjectFactory.Instance.Resolve<IGreeter>().Name);
        }

        [Fact]
        public void Configured_components_config_wins_and_its_partial_component_is_merged()
        {
            Assert.Equal("merged", ResolveGreeter(
                "<add key='ZenvaLixComponentsConfig' value='" + TestConfiguration.Data("configured.config") + "' />" +
                "<add key='ZenvaLixAppDomainBaseDirectory' value='" + TestConfiguration.Data("base") + "' />"));
        }

        [Fact]
        public void Components_config_under_the_base_directory_comes_next()
        {
            Assert.Equal("base directory", ResolveGreeter(
                "<add key='ZenvaLixComponentsConfig' value='(auto)' />" +
                "<add key='ZenvaLixAppDomainBaseDirectory' value='" + TestConfiguration.Data("base") + "' />"));
        }

        [Fact]
        public void Without_settings_the_components_config_beside_the_program_is_discovered()
        {
            Assert.Equal("discovered", ResolveGreeter(""));
        }

        [Fact]
        public void A_framework_version_without_an_exact_match_takes_the_nearest_lower_one_and_leaves_the_list_as_given()
        {
            // Neither 20 nor 40 equals 35, so the match must be the very instance for 20, which
            // Assert.Same checks rather than an equal copy.
            var versions = new[] { FrameworkVersion.FromString("20"), FrameworkVersion.FromString("40") };
            Assert.Same(versions[0], FrameworkVersion.FromString("35").FindTheBestVersionMatch(versions));
            Assert.Equal(2, versions.Length);
        }
    }
}
