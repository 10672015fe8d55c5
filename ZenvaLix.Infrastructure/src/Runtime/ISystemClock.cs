namespace ZenvaLix.Infrastructure.Runtime
{
    using System;

    /// <summary>
    /// The current time, behind an interface so services read it from one place.
    /// </summary>
    public interface ISystemClock
    {
        DateTimeOffset UtcNow { get; }
    }
}
