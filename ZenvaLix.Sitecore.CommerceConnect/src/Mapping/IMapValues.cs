namespace ZenvaLix.Sitecore.CommerceConnect.Mapping
{
    /// <summary>Sets the values of an existing target from a source.</summary>
    public interface IMapValues<in TSource, in TTarget>
    {
        void MapValues(TSource source, TTarget target);
    }
}
