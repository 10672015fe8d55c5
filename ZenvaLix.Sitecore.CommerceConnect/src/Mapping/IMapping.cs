namespace ZenvaLix.Sitecore.CommerceConnect.Mapping
{
    /// <summary>Makes a target from a source.</summary>
    public interface IMapping<in TSource, out TTarget>
    {
        TTarget Map(TSource source);
    }
}
