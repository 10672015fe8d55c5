namespace ZenvaLix.Api
{
    /// <summary>
    /// Contract of MarketingLibrary. Nothing in the product calls the library through it, so it
    /// declares no members.
    /// </summary>
    public interface IMarketingLibrary
    {
    }
}
