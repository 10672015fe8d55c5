/*
 * Holds the base path under which the A and B index folders live.
 */
namespace ZenvaLix.Search.Lucene
{
    public class Settings : ISettings
    {
        public Settings(string basePath)
        {
            BasePath = basePath;
        }

        public string BasePath { get; }
    }
}
