// Stand-in for Umbraco 7's umbraco.interfaces (a CMS host, not rebuilt): the host's contracts that the Umbraco 7
// integration implements, with the members the stand-in host calls.
namespace umbraco.interfaces
{
    /// <summary>
    /// A class the host makes one of when the application starts (the legacy startup contract; its constructor does
    /// the work).
    /// </summary>
    public interface IApplicationStartupHandler
    {
    }

    /// <summary>An entry of a tree node's context menu.</summary>
    public interface IAction
    {
        string Alias { get; }
    }

    /// <summary>
    /// The work behind the host's create and delete dialogs of a tree node. The stand-in host has no such dialogs, so
    /// it calls none of its members.
    /// </summary>
    public interface ITask
    {
    }
}
