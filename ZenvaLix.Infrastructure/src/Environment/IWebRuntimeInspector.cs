/*
 * Contract for reporting whether code runs in a web context.
 */
using System;

namespace ZenvaLix.Infrastructure.Environment
{
    public interface IWebRuntimeInspector
    {
        bool IsWebContext();
    }
}
