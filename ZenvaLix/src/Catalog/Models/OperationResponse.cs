namespace ZenvaLix.Catalog.Models
{
    using System;

    /// <summary>
    /// Result of one item in a batch operation. StatusCode holds an OperationResponseStatusCode
    /// name.
    /// </summary>
    public class OperationResponse
    {
        public Guid Guid { get; set; }

        public string Message { get; set; }

        public string StatusCode { get; set; }
    }
}
