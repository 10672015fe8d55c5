/*
 * An HTTP module that, on the first request where conditions allow, upgrades the Zenvalix
 * installation inside an Umbraco 7 site. Init forces TLS 1.2 and hooks PreStart to BeginRequest.
 * PreStart guards a static flag with a lock, so InstallInternal never runs on two requests at once
 * and stops being called once it returns true. InstallInternal checks four things in order: the
 * deployed bin assembly is not older than this one, Zenvalix can install or update, an update is
 * needed, and a user is logged in. It then builds a list of installation steps and hands it to
 * Umbraco7Installer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using ZenvaLix.Installer;
using ZenvaLix.Installer.InstallerSteps;
using ZenvaLix.Umbraco7.Installer.InstallationSteps;

namespace ZenvaLix.Umbraco7.Installer
{
    public class Installer : IHttpModule
    {
        /// <summary>
        /// Static so that every module instance in the app domain shares one lock, not just the
        /// instance handling the current request.
        /// </summary>
        private static object _padLock = new object();
        /// <summary>
        /// Holds only InstallInternal's last result; once true, PreStart does nothing more for the
        /// life of the app domain.
        /// </summary>
        private static bool _installationWasRun = false;

        public void Init(HttpApplication context)
        {
            // This is a process-wide setting, reassigned on each Init call, and it replaces any
            // protocol flags set earlier.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            context.BeginRequest += PreStart;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Double-checked: the unlocked read lets most requests skip the lock after success, and
        /// the second read inside the lock stops a request that waited from installing again. A
        /// false result leaves the flag unset, so the next request retries.
        /// </summary>
        public void PreStart(object sender, EventArgs e)
        {
            if (!_installationWasRun)
            {
                lock (_padLock)
                {
                    if (!_installationWasRun)
                    {
                        _installationWasRun = InstallInternal();
                    }
                }
            }
        }

        /// <summary>
        /// True means the work is done or not needed; false means it should be tried again on a
        /// later request.
        /// </summary>
        private bool InstallInternal()
        {
            var connectionStringLocator = new UmbracoInstallationConnectionStringLocator();
            var currentAssemblyVersion = typeof(Installer).Assembly.GetName().Version;
            var directoryInfo = new DirectoryInfo(HostingEnvironment.MapPath("~/umbraco/Zenvalix/install/"));
            var loggingService = new UmbracoInstallerLoggingService();

            var runtimeVersionChecker = new RuntimeVersionChecker(connectionStringLocator, loggingService);
            var authenticationService = new UmbracoInstallerAuthenticationService();
            var umbracoDatabaseAvailabilityService = new UmbracoDatabaseAvailabilityService();
            var updateService = new UpdateService(connectionStringLocator, runtimeVersionChecker, umbracoDatabaseAvailabilityService);

            var oldPath = HostingEnvironment.MapPath("~/bin/ZenvaLix.Umbraco7.dll");

            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();
            if (currentAssemblyVersion > AssemblyVersionOrDefault(oldPath))
            {
                loggingService.Information<Installer>(
                    "All dependencies hasn't been deployed yet. Determining took: {ElapsedMilliseconds} ms.",
                    stopWatch.ElapsedMilliseconds);
                return false;
            }

            if (!updateService.ZenvalixCanInstallOrUpdate())
            {
                loggingService.Information<Installer>(
                    "No connection string was found. Indicating a fresh Umbraco7 instance. Determining took: {ElapsedMilliseconds} ms.",
                    stopWatch.ElapsedMilliseconds);
                //No Zenvalix connection string was found. Must be a fresh installation
                return false;
            }
            loggingService.Information<Installer>("Connection string was found.");

            // Restarts the timer so the next log entry reports only how long the update check
            // took.
            stopWatch.Reset();
            stopWatch.Start();
            if (!updateService.UpdateIsNeeded())
            {
                loggingService.Information<Installer>(
                    "Updating Zenvalix was not needed. Current version: {Version}. Determining took: {ElapsedMilliseconds} ms.",
                    runtimeVersionChecker.GetZenvalixRuntimeAssemblyVersion(), stopWatch.ElapsedMilliseconds);
                // Returns true so later requests skip the whole check.
                return true;
            }

            // The id is only tested for presence, not passed on; returning false defers the
            // upgrade to a request from an authenticated user.
            var fromId = authenticationService.LoggedInUserId();
            if (string.IsNullOrEmpty(fromId))
            {
                loggingService.Information<Installer>(
                    "Updating Zenvalix is needed, but no logged in user could be found. Please access a page with an authenticated user.");
                return false;
            }

            stopWatch.Stop();
            loggingService.Information<Installer>($"Running Upgrade of Zenvalix");

            // These three steps run in every environment; the migrations are read from the install
            // directory mapped above.
            var umbraco7InstallationSteps = new List<IInstallationStep>
            {
                new DatabaseInstallerStep(new DbInstallerCore(connectionStringLocator,
                    new MigrationLoader().GetDatabaseMigrations(directoryInfo), loggingService)),
                new GrantAccessToZenvalixApplication(loggingService, authenticationService),
                new UpdateZenvalixAssemblyVersionInDatabase(updateService, runtimeVersionChecker, loggingService),
            };

            // The file and config merge steps are added only when IsRunningRemote is false.
            if (!IsRunningRemote())
            {
                umbraco7InstallationSteps.Add(new AddZenvalixApplicationTree());
                umbraco7InstallationSteps.Add(new AddZenvalixApplicationSection());
                umbraco7InstallationSteps.Add(new MergeUmbracoDashboard());
                umbraco7InstallationSteps.Add(new MergeUiXml());
                umbraco7InstallationSteps.Add(new MergeClientDependecies());
                umbraco7InstallationSteps.Add(new MergeRewriteRules());
                umbraco7InstallationSteps.Add(new MergeLog4net());
                umbraco7InstallationSteps.Add(new DeleteFile("~/umbraco/Zenvalix/Configuration/Payments.config", loggingService));
                umbraco7InstallationSteps.Add(new DeleteDirectory("~/umbraco/Zenvalix/Apps/ServiceStack", loggingService));
                umbraco7InstallationSteps.Add(new RenameCustomConfig("~/umbraco/Zenvalix", loggingService));
                umbraco7InstallationSteps.Add(new MergeLanguageTextXmlFiles());
                umbraco7InstallationSteps.Add(new MergeTransformations(runtimeVersionChecker));
                umbraco7InstallationSteps.Add(new MergeWebConfig()); // This should always be the last installation step to execute
            }

            // The list is copied and run through the base installer in the order it was built.
            var umbraco7Installer = new Umbraco7Installer(umbraco7InstallationSteps.ToList(), loggingService);
            umbraco7Installer.Execute();

            loggingService.Information<Installer>("Done Upgrading Zenvalix.");
            return true;
        }

        private Version AssemblyVersionOrDefault(string path)
        {
            if (!System.IO.File.Exists(path))
            {
                return new Version(0, 0, 0, 0);
            }
            return AssemblyName.GetAssemblyName(path).Version;
        }

        /// <summary>
        /// True when the process environment has a variable named exactly
        /// APPSETTING_WEBSITE_NODE_DEFAULT_VERSION; the variable's value is ignored.
        /// </summary>
        private bool IsRunningRemote()
        {
            var link = Environment.GetEnvironmentVariables().OfType<System.Collections.DictionaryEntry>().ToArray();

            return link.Any(x => x.Key.Equals("APPSETTING_WEBSITE_NODE_DEFAULT_VERSION"));
        }
    }
}
