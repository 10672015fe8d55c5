namespace ZenvaLix.Catalog.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Property values of the requested entities; each item names its entity by EntityGuid.
    /// </summary>
    public class EntitiesPropertiesQueryResult
    {
        public EntitiesPropertiesQueryResult()
        {
            Items = new List<DynamicPropertyBase>();
        }

        public IList<DynamicPropertyBase> Items { get; set; }
    }
}
