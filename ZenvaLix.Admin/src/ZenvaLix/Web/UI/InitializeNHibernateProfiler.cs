namespace ZenvaLix.Web.UI
{
    /// <summary>
    /// Hook with an empty body; calling it has no effect.
    /// </summary>
    public class InitializeNHibernateProfiler
    {
        public static void PreStart() {
        }
    }
}
