using ZenvaLix.Catalog.Models;

namespace ZenvaLix.Catalog
{
    /// <summary>
    /// Stores the value of one user-defined field of an entity.
    /// </summary>
    public interface IUpdateEntityProperty
    {
        void Update(UpdateEntityPropertyArgs args);
    }
}
