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
    /// The work behind the host's create and delete dialogs of a tree node: the stand-in host's delete call (umbraco's
    /// LegacyAjaxCalls) names the node by ParentID and Alias and deletes it.
    /// </summary>
    public interface ITask
    {
        int ParentID { get; set; }
        string Alias { get; set; }
        bool Delete();
    }
}
