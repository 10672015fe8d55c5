/*
 * Takes no arguments and returns a HostSystemInfo through its single Get method.
 */
namespace ZenvaLix.SystemInformation
{
    public interface IGetHostSystemInfo
    {
        HostSystemInfo Get();
    }
}
