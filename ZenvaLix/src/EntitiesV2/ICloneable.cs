/*
 * Typed ICloneable: Clone returns T and hides the object-returning System.ICloneable.Clone.
 */
using System;

namespace ZenvaLix.EntitiesV2
{
    public interface ICloneable <out T> : ICloneable
    {
        new T Clone();
    }
}
