/*
 * Builds the on-disk layout of a Lucene index from the named elements held by the base
 * IndexLocation. Each fluent method returns a new Lucene-specific IndexLocation wrapping the base
 * result, so chained calls keep this type; Toggle adds a toggle element. FullPath joins the
 * elements into a directory path, rooted under the application's base directory when relative. The
 * index, taxonomy and suggestions directories are subfolders of that path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Lucene.Net.Store;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Lucene.Extensions;
using ZenvaLix.Search.Lucene.Toggle;
using ZenvaLix.Search.NonGeneric;

namespace ZenvaLix.Search.Lucene
{
    public class IndexLocation: Search.IndexLocation, Indexes.ILuceneIndexLocation
    {
        public Uri Location => new Uri(FullPath);


        public IndexLocation()
        {
        }

        private IndexLocation(Dictionary<string, string> elements):base(elements)
        {
        }
        
        /// <summary>
        /// Wraps a base-class result by taking its Elements, so the hiding methods below can return
        /// this subtype.
        /// </summary>
        private IndexLocation(Search.IndexLocation location)
        {
            Elements = location.Elements;
        }

        public IndexLocation BaseUrl(string baseUrl)
        {
            return new IndexLocation(base.BaseUrl(baseUrl));
        }

        public IndexLocation Toggle(Side toggle)
        {
            // Stores the side by its enum name, which CurrentToggle parses back.
            return new IndexLocation(Elements.Merge(new Dictionary<string, string>
            {
                {
                    "toggle", toggle.ToString()
                }
            }));
        }

        public new IndexLocation Culture(CultureInfo culture)
        {
            return new IndexLocation(base.Culture(culture));
        }

        public new IndexLocation Index(IIndex index)
        {
            return new IndexLocation(base.Index(index));
        }
        public string BasePath
        {
            get
            {
                // Uses only baseUrl and toggle, both made filename-safe, giving the parent folder
                // shared by every index with the same base URL and side.
                var baseElements = new[] {Elements["baseUrl"], Elements["toggle"]}.Select(x => x.FilenameSafe());
                var basePath = string.Join("/", baseElements);

                return RootedBasePath(basePath);
            }
        }

        public override string FullPath
        {
            get
            {
                // Here baseUrl, toggle and uniqueHash are joined as stored, while the type names
                // and culture are made filename-safe.
                var baseElements = new[]
                {Elements["baseUrl"], Elements["toggle"], Elements["modelTypeName"].FilenameSafe(), Elements["indexDefinitionTypeName"].FilenameSafe(), Elements["uniqueHash"], Elements["culture"].FilenameSafe()};
                var basePath = string.Join("/", baseElements);

                return RootedBasePath(basePath);
            }
        }

        protected string RootedBasePath(string basePath)
        {
            // A relative path such as indexes/A/... is placed under AppContext.BaseDirectory;
            // rooted paths are returned unchanged.
            if (!Path.IsPathRooted(basePath))
            {
                return Path.Combine(AppContext.BaseDirectory, basePath);
            }

            return basePath;
        }

        public global::Lucene.Net.Store.Directory SuggestionsDirectory
        {
            get
            {
                var path = Path.Combine(FullPath, "suggestions");
                // CreateDirectory does nothing when the folder exists, and each access opens a new
                // FSDirectory instance; IndexDirectory and TaxoDirectory behave the same way.
                System.IO.Directory.CreateDirectory(path);
                return FSDirectory.Open(path);
            }
        }

        public global::Lucene.Net.Store.Directory IndexDirectory
        {
            get
            {
                var path = Path.Combine(FullPath, "index");
                System.IO.Directory.CreateDirectory(path);
                return FSDirectory.Open(path);
            }
        }

        public global::Lucene.Net.Store.Directory TaxoDirectory
        {
            get
            {
                var path = Path.Combine(FullPath, "taxo");
                System.IO.Directory.CreateDirectory(path);
                return FSDirectory.Open(path);
            }
        }

        public Side CurrentToggle
        {
            get
            {
                // An unparsable toggle value falls back to Side.B.
                if (!Enum.TryParse(Elements["toggle"], out Side toggle))
                {
                    toggle = Side.B;
                }

                return toggle;
            }
        }
    }
}
