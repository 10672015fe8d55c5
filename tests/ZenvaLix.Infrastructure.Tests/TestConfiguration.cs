/*
 * Writes the given XML into a temporary configuration file and starts a new application domain on
 * it. A step runs inside that domain, and its string result is carried back.
 */
using System;
using System.IO;

namespace ZenvaLix.Infrastructure.Tests
{
    /// <summary>Runs a test step in an application domain of its own that reads the given configuration file.</summary>
    internal static class TestConfiguration
    {
        public static string Run(string configuration, Func<string, string> step, string argument = null)
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "<configuration>" + configuration + "</configuration>");
            // The new domain shares this one's base directory, so it loads the same assemblies,
            // but it reads only the temporary file as its configuration.
            var domain = AppDomain.CreateDomain("test", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = file });
            try
            {
                // The step, its argument and its result cross between the domains as named domain
                // data. RunStep, a static method, reads the step and argument inside the new
                // domain and stores the result there.
                domain.SetData("step", step);
                domain.SetData("argument", argument);
                domain.DoCallBack(RunStep);
                return (string)domain.GetData("result");
            }
            finally
            {
                // The domain is unloaded and the file deleted even when the step throws.
                AppDomain.Unload(domain);
                File.Delete(file);
            }
        }

        private static void RunStep()
        {
            var domain = AppDomain.CurrentDomain;
            domain.SetData("result", ((Func<string, string>)domain.GetData("step"))((string)domain.GetData("argument")));
        }

        public static string Data(string path)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", path);
        }
    }
}
