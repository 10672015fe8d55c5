namespace ZenvaLix.Pipelines.InstallApp
{
    /// <summary>
    /// The app package to install: the folder the upload left it in, its file name and the app's
    /// name.
    /// </summary>
    public class InstallAppArgs
    {
        public string SourcePath { get; set; }

        public string FileName { get; set; }

        public string AppName { get; set; }
    }
}
