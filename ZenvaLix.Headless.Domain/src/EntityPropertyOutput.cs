using System;

namespace ZenvaLix.Headless.Domain
{
    /// <summary>
    /// One value of an entity's property, in one version and culture.
    /// </summary>
    public class EntityPropertyOutput
    {
        public Guid Id { get; set; }
        public string Value { get; set; }
        public int Version { get; set; }
        public string CultureCode { get; set; }
    }
}
