// Stand-in for Umbraco 8's service events (Umbraco.Core.Events; a CMS host, not rebuilt): the arguments the host's
// services hand to the handlers of their Saved and Deleted events.
using System.Collections.Generic;

namespace Umbraco.Core.Events
{
    public delegate void TypedEventHandler<in TSender, in TEventArgs>(TSender sender, TEventArgs e);

    public class SaveEventArgs<TEntity> : System.EventArgs
    {
        public SaveEventArgs(IEnumerable<TEntity> savedEntities)
        {
            SavedEntities = savedEntities;
        }

        public IEnumerable<TEntity> SavedEntities { get; private set; }
    }

    public class DeleteEventArgs<TEntity> : System.EventArgs
    {
        public DeleteEventArgs(IEnumerable<TEntity> deletedEntities)
        {
            DeletedEntities = deletedEntities;
        }

        public IEnumerable<TEntity> DeletedEntities { get; private set; }
    }
}
