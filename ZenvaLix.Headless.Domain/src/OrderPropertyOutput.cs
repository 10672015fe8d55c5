/*
 * A single key/value property with its own id.
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    public class OrderPropertyOutput
    {
        public Guid Id { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
