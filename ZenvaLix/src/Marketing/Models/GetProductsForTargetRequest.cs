namespace ZenvaLix.Marketing.Models
{
    using System;

    /// <summary>
    /// A page of the products of a target; CategoryGuid, when given, supplies their sort order in
    /// that category.
    /// </summary>
    public class GetProductsForTargetRequest
    {
        public string CultureCode { get; set; }

        public Guid? CategoryGuid { get; set; }

        public int StartAtIndex { get; set; }

        public int Limit { get; set; }
    }
}
