/*
 * Join kinds inner, left and left outer, with the implicit values 0, 1 and 2.
 */
namespace ZenvaLix.EntitiesV2.Builders {
    public enum JoinType {
        Inner,
        Left,
        LeftOuter
    }
}
