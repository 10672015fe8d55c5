/*
 * Flags enum whose values are powers of two, so options combine bitwise.
 */
using System;

namespace ZenvaLix.Search
{
    [Flags]
    public enum IndexOptions
    {
        None = 0,
        FullText = 1,
        Exclude = 2,
        DontStore = 4
    }
}
