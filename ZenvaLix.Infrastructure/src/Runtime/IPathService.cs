/*
 * Contract for obtaining a path as a plain string value.
 */
namespace ZenvaLix.Infrastructure.Runtime
{
    public interface IPathService
    {
        string GetPath();
    }
}
