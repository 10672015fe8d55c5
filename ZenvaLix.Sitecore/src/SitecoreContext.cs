namespace ZenvaLix.Sitecore
{
    /// <summary>The context of the request the host resolved.</summary>
    public class SitecoreContext : ISitecoreContext
    {
        public global::Sitecore.Data.Database ContentDatabase
        {
            get { return global::Sitecore.Context.ContentDatabase; }
        }
    }
}
