using umbraco.interfaces;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    /// <summary>
    /// Base for the tree menu tasks. The tree sets Alias, from which subclasses parse the id of the
    /// item being acted on.
    /// </summary>
    public abstract class Task : ITask
    {
        private int _userId;

        /// <summary>
        /// The tasks make nothing here (their items are made on their own pages), so nothing is saved.
        /// </summary>
        public virtual bool Save() { return false; }
        public abstract bool Delete();

        public int ParentID { get; set; }
        public int TypeID { get; set; }
        public string Alias { get; set; }
        /// <summary>
        /// Write-only. The value is stored, but no shown member reads it.
        /// </summary>
        public int UserId
        {
            set
            {
                _userId = value;
            }
        }
    }
}
