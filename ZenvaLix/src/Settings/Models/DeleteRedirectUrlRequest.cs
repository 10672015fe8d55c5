namespace ZenvaLix.Settings.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The redirect URLs to delete.
    /// </summary>
    public class DeleteRedirectUrlRequest
    {
        public IReadOnlyCollection<Guid> Guids { get; set; }
    }
}
