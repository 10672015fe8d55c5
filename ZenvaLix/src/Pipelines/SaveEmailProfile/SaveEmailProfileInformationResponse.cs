namespace ZenvaLix.Pipelines.SaveEmailProfile
{
    /// <summary>
    /// The tasks work on the request's record; nothing is handed back here yet.
    /// </summary>
    public class SaveEmailProfileInformationResponse
    {
    }
}
