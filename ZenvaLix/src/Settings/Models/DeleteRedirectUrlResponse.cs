namespace ZenvaLix.Settings.Models
{
    using System;
    using System.Collections.Generic;
    using ZenvaLix.Catalog.Models;

    /// <summary>
    /// One outcome per requested redirect URL: its status, its Guid and, on failure, the reason.
    /// </summary>
    public class DeleteRedirectUrlResponse
    {
        public IList<(OperationResponseStatusCode, Guid, string)> ResultTuple { get; set; }
    }
}
