namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// Outcome of one item in a batch operation; OperationResponse carries its name as StatusCode.
    /// </summary>
    public enum OperationResponseStatusCode
    {
        Success,
        Fail,
        NotFound,
        Unauthorized,
        ValidationError,
        ValidationRules
    }
}
