// Stands in for RavenDB's Raven.Abstractions.Commands: commands deferred on a session and run by
// SaveChanges.
using Raven.Client.Internal;

namespace Raven.Abstractions.Commands
{
    public interface ICommandData
    {
        string Key { get; }
    }

    /// <summary>
    /// Deletes the document stored under Key; a missing document is no error.
    /// </summary>
    public class DeleteCommandData : ICommandData, IExecutableCommand
    {
        public string Key { get; set; }

        void IExecutableCommand.Execute(InMemoryDatabase database)
        {
            database.Delete(Key);
        }
    }
}
