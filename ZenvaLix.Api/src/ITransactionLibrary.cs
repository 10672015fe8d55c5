namespace ZenvaLix.Api
{
    /// <summary>
    /// Contract of TransactionLibrary. Nothing in the product calls the library through it, so it
    /// declares no members.
    /// </summary>
    public interface ITransactionLibrary
    {
    }
}
