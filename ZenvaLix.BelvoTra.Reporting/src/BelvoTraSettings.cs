/*
 * Serializable record of the last product modification time and the last product and customer ids.
 */
using System;

namespace ZenvaLix.BelvoTra.Reporting
{
    [Serializable]
    public class BelvoTraSettings
    {
        public DateTime LastProductModifiedDateTime { get; set; }
        public int LastProductId { get; set; }
        public int LastCustomerId { get; set; }
    }
}
