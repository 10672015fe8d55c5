namespace ZenvaLix.Pipelines.Initialization
{
    /// <summary>
    /// The subject of the "Initialize" pipeline, which runs once when the application starts.
    /// </summary>
    public class InitializeArgs
    {
    }
}
