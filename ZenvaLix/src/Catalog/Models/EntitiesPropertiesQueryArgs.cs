namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Custom property values of several entities at once, in one culture.
    /// </summary>
    public class EntitiesPropertiesQueryArgs
    {
        public IList<Guid> EntityGuids { get; set; }

        public string CultureCode { get; set; }
    }
}
