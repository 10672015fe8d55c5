namespace ZenvaLix.Infrastructure.Runtime
{
    using System;

    /// <summary>
    /// The machine clock.
    /// </summary>
    public class SystemClock : ISystemClock
    {
        public DateTimeOffset UtcNow => DateTimeOffset.UtcNow;
    }
}
