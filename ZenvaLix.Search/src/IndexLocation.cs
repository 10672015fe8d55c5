/*
 * Builds the storage path of an index from named parts. BaseUrl, Index and Culture each return a
 * new IndexLocation whose Elements include their keys, and FullPath joins six of them. Equality
 * and hashing go through FullPath, so locations compare by path. All six keys must be present
 * before FullPath, ToString, Equals or GetHashCode is used.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenvaLix.Search.Extensions;

namespace ZenvaLix.Search
{
    public class IndexLocation
    {
        public Dictionary<string, string> Elements;

        public IndexLocation(Dictionary<string, string> elements)
        {
            Elements = elements.ToDictionary();
        }

        public IndexLocation()
        {
            Elements = new Dictionary<string, string>();
        }

        public IndexLocation BaseUrl(string baseUrl)
        {
            return new IndexLocation(Elements.Merge(new Dictionary<string, string>() {
                { "baseUrl", baseUrl }
            }));
        }

        public IndexLocation Index(NonGeneric.IIndex index)
        {
            var modelType = index.Definition.ModelType;
            var indexDefinitionType = index.Definition.GetType();

            // For Index<Product>, indexTypeName is "Index`1". uniqueHash is 8 characters: the
            // first four of the model full-name hash followed by the first four of the definition
            // full-name hash. It adds a trace of the namespace-qualified names that the short
            // names above lack.
            return new IndexLocation(Elements.Merge(new Dictionary<string, string>() {
                { "indexTypeName", index.GetType().Name },
                { "modelTypeName", modelType.Name },
                { "indexDefinitionTypeName", indexDefinitionType.Name },
                { "uniqueHash", modelType.FullName.ToSHA256().Substring(0, 4) + indexDefinitionType.FullName.ToSHA256().Substring(0, 4) }
            }));
        }

        public CultureInfo CultureInfo => CultureInfo.GetCultureInfo(Elements["culture"]);

        public IndexLocation Culture(CultureInfo culture)
        {
            return new IndexLocation(Elements.Merge(new Dictionary<string, string>() {
                { "culture", culture.Name }
            }));
        }

        /// <summary>
        /// Each part passes through FilenameSafe before the parts are joined with "/". A missing
        /// key throws KeyNotFoundException.
        /// </summary>
        public virtual string FullPath => string.Join("/", new[]
                {
                    Elements["baseUrl"],
                    Elements["indexTypeName"],
                    Elements["modelTypeName"],
                    Elements["indexDefinitionTypeName"],
                    Elements["uniqueHash"],
                    Elements["culture"]
                }
                .Select(CryptoExtensions.FilenameSafe));

        public override string ToString()
        {
            return FullPath;
        }

        public override bool Equals(object obj)
        {
            var that = obj as IndexLocation;
            // An argument that is not an IndexLocation falls back to reference equality.
            return that != null ? FullPath.Equals(that.FullPath) : base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return FullPath.GetHashCode();
        }
    }
}
