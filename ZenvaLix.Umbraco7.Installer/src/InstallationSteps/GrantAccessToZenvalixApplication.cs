/*
 * Grants a back-office user access to the "zenvaLix" section as an installation step. Execute
 * converts the logged-in user id taken from the injected authentication service.
 * SetZenvalixAccessForUserId then adds the section to a User and saves it. Any exception along
 * that path is logged through the injected logging service and not rethrown.
 */
using ZenvaLix.Installer;
using umbraco.BusinessLogic;

namespace ZenvaLix.Umbraco7.Installer.InstallationSteps
{
    public class GrantAccessToZenvalixApplication : IInstallationStep
    {
        readonly IInstallerLoggingService _installerLoggingService;
        readonly IInstallerAuthenticationService _installerAuthenticationService;

        public GrantAccessToZenvalixApplication(IInstallerLoggingService installerLoggingService,
                                                      IInstallerAuthenticationService installerAuthenticationService)
        {
            _installerLoggingService = installerLoggingService;
            _installerAuthenticationService = installerAuthenticationService;
        }

        public void Execute()
        {
            try
            {
                // The id is converted before the current user is looked up. A value that cannot be
                // turned into an int therefore stops the step even when a current user exists.
                SetZenvalixAccessForUserId(System.Convert.ToInt32(_installerAuthenticationService.LoggedInUserId()));
            }
            catch (System.Exception ex)
            {
                _installerLoggingService.Error<GrantAccessToZenvalixApplication>(ex);
            }
        }

        void SetZenvalixAccessForUserId(int userId)
        {
            var user = User.GetCurrent();
            
            //if it's not there (probably being run as part of a package install instead ) use the normal way.
            if (user is null)
            {
                user = new User(userId);
            }

            user.addApplication("zenvaLix");

            user.Save();
        }
    }
}
