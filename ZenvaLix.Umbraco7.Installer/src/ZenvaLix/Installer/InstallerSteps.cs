using System.IO;
using System.Web.Hosting;
using ZenvaLix.Installer.Extensions;

namespace ZenvaLix.Installer.InstallerSteps
{
    /// <summary>Brings the database up to the schema of the migrations.</summary>
    public class DatabaseInstallerStep : IInstallationStep
    {
        private readonly DbInstallerCore _dbInstallerCore;

        public DatabaseInstallerStep(DbInstallerCore dbInstallerCore)
        {
            _dbInstallerCore = dbInstallerCore;
        }

        public void Execute()
        {
            _dbInstallerCore.InstallDatabase();
        }
    }

    /// <summary>Records in the database the ZenvaLix version the site runs.</summary>
    public class UpdateZenvalixAssemblyVersionInDatabase : IInstallationStep
    {
        private readonly UpdateService _updateService;
        private readonly RuntimeVersionChecker _runtimeVersionChecker;
        private readonly IInstallerLoggingService _loggingService;

        public UpdateZenvalixAssemblyVersionInDatabase(UpdateService updateService, RuntimeVersionChecker runtimeVersionChecker, IInstallerLoggingService loggingService)
        {
            _updateService = updateService;
            _runtimeVersionChecker = runtimeVersionChecker;
            _loggingService = loggingService;
        }

        public void Execute()
        {
            var version = _runtimeVersionChecker.GetZenvalixRuntimeAssemblyVersion().ToString();
            _updateService.UpdateAssemblyVersion(version);
            _loggingService.Information<UpdateZenvalixAssemblyVersionInDatabase>("The database is at ZenvaLix version {Version}.", version);
        }
    }

    /// <summary>Deletes a file of the site, if it is there.</summary>
    public class DeleteFile : IInstallationStep
    {
        private readonly string _virtualPath;
        private readonly IInstallerLoggingService _loggingService;

        public DeleteFile(string virtualPath, IInstallerLoggingService loggingService)
        {
            _virtualPath = virtualPath;
            _loggingService = loggingService;
        }

        public void Execute()
        {
            var file = new FileInfo(HostingEnvironment.MapPath(_virtualPath));
            if (file.Exists)
            {
                file.Delete();
                _loggingService.Information<DeleteFile>("Deleted {File}.", _virtualPath);
            }
        }
    }

    /// <summary>Deletes a folder of the site with all it holds, if it is there.</summary>
    public class DeleteDirectory : IInstallationStep
    {
        private readonly string _virtualPath;
        private readonly IInstallerLoggingService _loggingService;

        public DeleteDirectory(string virtualPath, IInstallerLoggingService loggingService)
        {
            _virtualPath = virtualPath;
            _loggingService = loggingService;
        }

        public void Execute()
        {
            new DirectoryDeleter(new DirectoryInfo(HostingEnvironment.MapPath(_virtualPath))).Delete(ex => _loggingService.Error<DeleteDirectory>(ex));
        }
    }

    /// <summary>
    /// Gives each default config file of a folder (X.config.default) that the site has not got yet its working name
    /// (X.config), keeping the configs the site has customized.
    /// </summary>
    public class RenameCustomConfig : IInstallationStep
    {
        private readonly string _virtualPath;
        private readonly IInstallerLoggingService _loggingService;

        public RenameCustomConfig(string virtualPath, IInstallerLoggingService loggingService)
        {
            _virtualPath = virtualPath;
            _loggingService = loggingService;
        }

        public void Execute()
        {
            new ConfigFileRenamer(new DirectoryInfo(HostingEnvironment.MapPath(_virtualPath)))
                .Rename(overwriteTargetConfigsIfExist: false, exceptionHandler: ex => _loggingService.Error<RenameCustomConfig>(ex, ex.FormatForLogging()));
        }
    }
}
