/*
 * Mutable value type holding an id, sort order and name; assignment copies it.
 */
namespace ZenvaLix.Presentation.ViewObjects
{
    public struct Sortable
    {
        public int Id;
        public int SortOrder;
        public string Name;
    }
}
