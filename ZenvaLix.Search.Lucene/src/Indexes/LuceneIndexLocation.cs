/*
 * Maps an index, its entity type and a culture to three Lucene directories: the main index, the
 * taxonomy and suggestions. The disk constructor builds base/stable name/culture
 * name/{index,taxo,suggestions} and creates any missing folders. The culture-only constructor uses
 * in-memory directories instead. Location reports where the index lives, as used in the
 * missing-index message of LuceneDiskIndex.
 */
using System.Globalization;
using System.IO;
using Lucene.Net.Store;
using System;
using ZenvaLix.Search.Lucene.Extensions;
using Directory = Lucene.Net.Store.Directory;

namespace ZenvaLix.Search.Lucene.Indexes
{
	public class LuceneIndexLocation<T> : ILuceneIndexLocation
	{
		private readonly IIndex<T> _index;
		private string _culturePath;

		public LuceneIndexLocation(string basePath, IIndex<T> index, CultureInfo cultureInfo)
		{
			if (basePath == null) throw new ArgumentNullException("basePath");
			this._index = index ?? throw new ArgumentNullException("index");
			this.CultureInfo = cultureInfo ?? throw new ArgumentNullException("cultureInfo");

			// A relative base path is resolved against AppContext.BaseDirectory, not the working
			// directory, so "Search" becomes a Search folder beside the application.
			basePath = this.RootedBasePath(basePath);
			var stablePath = Path.Combine(basePath, this.StableDirectoryName());
			// FullPath also stores the culture folder in _culturePath, which Location returns for
			// disk directories.
			var fullPaths = this.FullPath(stablePath, cultureInfo);
			var indexDirectory = fullPaths.Item1;
			var taxonomyDirectory = fullPaths.Item2;
			var suggestionDirectory = fullPaths.Item3;
			// CreateDirectory does nothing for folders that already exist, so reopening an
			// existing index keeps its files.
			System.IO.Directory.CreateDirectory(indexDirectory);
			System.IO.Directory.CreateDirectory(taxonomyDirectory);
			System.IO.Directory.CreateDirectory(suggestionDirectory);

			this.IndexDirectory = FSDirectory.Open(indexDirectory);
			this.TaxoDirectory = FSDirectory.Open(taxonomyDirectory);
			this.SuggestionsDirectory = FSDirectory.Open(suggestionDirectory);
		}

		private string RootedBasePath(string basePath)
		{
			if (!Path.IsPathRooted(basePath))
			{
				basePath = Path.Combine(AppContext.BaseDirectory, basePath);
			}

			return basePath;
		}

		private (string, string, string) FullPath(string stablePath, CultureInfo cultureInfo)
		{
			this._culturePath = Path.Combine(stablePath, cultureInfo.Name);
			var indexPath = Path.Combine(this._culturePath, "index");
			var taxoPath = Path.Combine(this._culturePath, "taxo");
			var suggestionsPath = Path.Combine(this._culturePath, "suggestions");
			return (indexPath, taxoPath, suggestionsPath);
		}

		/// <summary>
		/// <para>
		/// A RAMDirectory , which is a standard memory-resident Directory.
		/// </para>
		/// 
		/// This Directory has been implemented for the Zenvalix Search.Test project, so it can use the in-memory Lucene
		///  Index to perform faster tests rather than reading/writing from disk.
		/// </summary>
		public LuceneIndexLocation(CultureInfo cultureInfo)
		{
			this.IndexDirectory = new RAMDirectory();
			this.TaxoDirectory = new RAMDirectory();
			this.SuggestionsDirectory = new RAMDirectory();
			this.CultureInfo = cultureInfo;
		}

		public Uri Location
		{
			get
			{
				switch (this.IndexDirectory)
				{
					case RAMDirectory _:
						return new Uri("memory://");
					case FSDirectory _:
						return new Uri(this._culturePath);
					default:
						return new Uri("file:///unknown");
				}
			}
		}

		/// <summary>
		/// Readable type names are joined by "-", then "_" and the first four characters of
		/// ToSHA256 of each full type name, twelve in all. Types with equal short names in
		/// different namespaces therefore get separate folders. This is called from the
		/// constructor, so an override runs before a derived constructor's body.
		/// </summary>
		protected virtual string StableDirectoryName()
		{
			return this._index.GetType().Name.FilenameSafe() + "-" + typeof(T).Name.FilenameSafe() + "-" + this._index.Definition.GetType().Name.FilenameSafe() + "_" + this._index.GetType().FullName.ToSHA256().Substring(0, 4) + typeof(T).FullName.ToSHA256().Substring(0, 4) + this._index.Definition.GetType().FullName.ToSHA256().Substring(0, 4);
		}

		public Directory SuggestionsDirectory { get; }
		public Directory IndexDirectory { get; }

		public Directory TaxoDirectory { get; }

		public CultureInfo CultureInfo { get; }
	}
}
