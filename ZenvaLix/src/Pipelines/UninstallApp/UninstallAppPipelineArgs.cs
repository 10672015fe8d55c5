namespace ZenvaLix.Pipelines.UninstallApp
{
    /// <summary>
    /// The app to uninstall, and whether the application restarts afterwards.
    /// </summary>
    public class UninstallAppPipelineArgs
    {
        public string AppName { get; set; }

        public bool ResetApplication { get; set; }
    }
}
