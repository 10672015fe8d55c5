// Stand-in for the CMS host's event arguments of its business objects (umbraco.cms.businesslogic; Umbraco 4/6 and the
// legacy API of 7; a CMS host, not rebuilt): what a language's New, AfterSave and AfterDelete events hand their handlers.
using System.ComponentModel;

namespace umbraco.cms.businesslogic
{
    public class NewEventArgs : CancelEventArgs
    {
    }

    public class SaveEventArgs : CancelEventArgs
    {
    }

    public class DeleteEventArgs : CancelEventArgs
    {
    }
}
