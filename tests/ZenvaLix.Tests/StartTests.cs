/*
 * Exercises InitializeAppsModule by calling its private OnBeginRequest through reflection, as
 * ASP.NET would at the start of each request. The HttpApplication it gets has the test's request
 * as its context. One test resets the module's static initialized flag and moves the stored system
 * version from a lower value to the assembly version of ZenvaLix.Money. It then counts the
 * initialize pipeline's log line. The other test reads the header that a status probe adds to the
 * response.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using MySqlConnector;
using ZenvaLix.Web.UI;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>The start of the site: the first requests through the InitializeAppsModule.</summary>
    [Collection("database")]
    public class StartTests
    {
        /// <summary>
        /// OnBeginRequest is private, so it is looked up once by reflection.
        /// </summary>
        private static readonly MethodInfo OnBeginRequest = typeof(InitializeAppsModule).GetMethod("OnBeginRequest", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>Hands a request to the module as ASP.NET does at the start of each request.</summary>
        private static Request BeginRequest(InitializeAppsModule module, string url)
        {
            var request = new Request(url);
            var application = new HttpApplication();
            // The private "context" field is set so that the module sees the test's request
            // context.
            typeof(HttpApplication).GetField("context", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(application, request.Context);
            OnBeginRequest.Invoke(module, new object[] { application, EventArgs.Empty });
            return request;
        }

        private static void SetSystemVersion(string version)
        {
            using (var connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["zenvaLix"].ConnectionString))
            using (var command = new MySqlCommand("UPDATE zenvaLix_SystemVersion SET AssemblyVersion = @version", connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@version", version);
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void The_Initialize_pipeline_runs_once_on_the_first_request_after_the_database_version_matches()
        {
            using (var log = new Log())
            try
            {
                // A fresh start of the application: nothing initialized yet.
                typeof(InitializeAppsModule).GetProperty("HasBeenInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                var module = new InitializeAppsModule();
                // With a stored version below the assembly's version, a request does not run the
                // initialize pipeline.
                SetSystemVersion("0.9.0.0");
                BeginRequest(module, "/");
                Assert.DoesNotContain("Running initialize pipeline.", log.Text);

                // Once the versions match, two requests run the pipeline exactly once, and it
                // registers the Web API attribute routes.
                SetSystemVersion(typeof(ZenvaLix.Money).Assembly.GetName().Version.ToString());
                BeginRequest(module, "/");
                BeginRequest(module, "/");
                Assert.Single(Regex.Matches(log.Text, "Running initialize pipeline."));
                Assert.True(System.Web.Http.GlobalConfiguration.Configuration.Routes.ContainsKey("MS_attributerouteWebApi"));
            }
            finally
            {
                // Puts back the matching version even when an assertion fails, for the tests that
                // follow.
                SetSystemVersion(typeof(ZenvaLix.Money).Assembly.GetName().Version.ToString());
            }
        }

        [Fact]
        public void The_status_probe_answers_with_an_encrypted_header_named_by_the_request()
        {
            // The query value "probe" names the response header.
            var request = BeginRequest(new InitializeAppsModule(), "/?zenvalixstatus=probe");
            // Flushing writes the headers so they can be read.
            request.Context.Response.Flush();

            // The header decodes from base64 to 256 bytes.
            Assert.Equal(256, Convert.FromBase64String(request.ResponseHeaders["probe"]).Length);
            // Without the query parameter, no such header is added.
            Assert.DoesNotContain("probe", BeginRequest(new InitializeAppsModule(), "/").ResponseHeaders.Keys);
        }
    }
}
