/*
 * A section supplies its list of commands and a read-only Show flag.
 */
using System.Collections.Generic;

namespace ZenvaLix.Presentation.Web.Pages
{
    public interface ISection
    {
        IList<ICommand> GetCommands();
        bool Show { get; }
    }
}
