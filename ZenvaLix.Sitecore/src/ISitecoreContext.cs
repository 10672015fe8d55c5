namespace ZenvaLix.Sitecore
{
    /// <summary>The Sitecore context the integration reads: the database that holds the site's content and media.</summary>
    public interface ISitecoreContext
    {
        global::Sitecore.Data.Database ContentDatabase { get; }
    }
}
