/*
 * Minimal entity contract: a read-only integer id and name, plus a newness check.
 */
namespace ZenvaLix.Entities {
    public interface IEntity {
        int Id {
            get;
        }

        string Name {
            get;
        }

        bool IsNew();
    }
}
