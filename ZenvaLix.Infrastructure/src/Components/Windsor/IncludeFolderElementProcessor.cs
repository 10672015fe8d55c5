/*
 * Handles Castle Windsor "include-folder" elements by replacing each one with a fragment built
 * from every matching config file under a folder relative to the file being processed.
 * GetListOfResources finds the current file resource by reading the engine's private resourceStack
 * through reflection. AddFilesFromPath then lists file names sorted per directory, drops wildcard
 * exclusions, and recurses into subfolders not ending in ".disabled". Each listed file is loaded
 * and run through the engine's processors with its own resource pushed. Origin comments are then
 * added, and the root's children, or the root itself, are appended to the fragment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using Castle.Core.Resource;
using Castle.Windsor.Configuration.Interpreters;
using Castle.Windsor.Configuration.Interpreters.XmlProcessor;
using Castle.Windsor.Configuration.Interpreters.XmlProcessor.ElementProcessors;

namespace ZenvaLix.Infrastructure.Components.Windsor
{
    public class IncludeFolderElementProcessor : AbstractXmlNodeProcessor
    {
        /// <summary>
        /// Subfolders whose names end with this suffix, such as "old.disabled", are skipped
        /// together with everything beneath them.
        /// </summary>
        private const string Disabled = ".disabled";
        public override void Process(IXmlProcessorNodeList nodeList, IXmlProcessorEngine engine)
        {
            XmlElement element = nodeList.Current as XmlElement;
            // The fragment of included content takes the place of the include-folder element in
            // its parent.
            ReplaceItself(ProcessIncludeFolder(element, element.GetAttribute("path"), element.GetAttribute("pattern"), element.GetAttribute("exclude-subfolders"), element.GetAttribute("exclude-files-with-names"), engine), element);
        }

        protected XmlNode ProcessIncludeFolder(XmlElement element, string path, string pattern, string excludeSubfolders, string excludeFilesWithNames, IXmlProcessorEngine engine)
        {
            if (path == null)
            {
                throw new ConfigurationProcessingException(string.Format("Found an include-folder node without a 'path' attribute: {0}", element.BaseURI));
            }
            if (string.IsNullOrEmpty(pattern))
            {
                pattern = "*.config";
            }

            string[] ignoreFilesWithNames;
            // An explicit comma-separated list replaces the web.config defaults rather than adding
            // to them, so "a.config,b.config" no longer excludes web.config; empty entries are
            // dropped but spaces around names are kept.
            if (string.IsNullOrEmpty(excludeFilesWithNames))
            {
                ignoreFilesWithNames = new[] { "web.config", "web.*.config" };
            }
            else
            {
                ignoreFilesWithNames = excludeFilesWithNames.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            }

            // Only the exact string "true" stops recursion; "True" or "yes" still include
            // subfolders.
            IEnumerable<string> resources = GetListOfResources(path, pattern, "true" == excludeSubfolders, ignoreFilesWithNames, engine);
            var fragment = CreateFragment(element);
            foreach (var resource in resources)
            {
                // Resource names are the relative paths built by AddFilesFromPath, such as
                // "conf/db/a.config"; each resource is disposed once its content has been copied
                // into the fragment.
                using (IResource res = engine.GetResource(resource))
                {
                    var doc = new XmlDocument();
                    try
                    {
                        using (var reader = res.GetStreamReader())
                        {
                            doc.Load(reader);
                        }
                    }
                    catch (XmlException ex)
                    {
                        // The file name is added so that a malformed file among many can be found.
                        throw new ConfigurationProcessingException(
                            string.Format("Could not load '{0}'. {1} Make sure that the config file is valid XML.", resource, ex.Message));
                    }
                    // While the included file is processed, it is the top of the resource stack,
                    // so a nested include-folder resolves its path against that file's location;
                    // popping restores the enclosing file.
                    engine.PushResource(res);
                    engine.DispatchProcessAll(new DefaultXmlProcessorNodeList(doc.DocumentElement));
                    engine.PopResource();
                    // Comments are added after processing, so they precede the component elements
                    // as they look once nested processing has run.
                    AddOriginComment(doc, string.Format(" Patched from '{0}' ", resource));

                    // With preserve-wrapper="yes" the included root element is kept; any other
                    // value unwraps it so that only its children land in the fragment.
                    if (element.GetAttribute("preserve-wrapper") == "yes")
                    {
                        AppendChild(fragment, doc.DocumentElement);
                        continue;
                    }

                    //don't want the root include-folder node but instead all its children (components etc)
                    AppendChild(fragment, doc.DocumentElement.ChildNodes);
                }
            }
            return fragment;
        }

        private IEnumerable<string> GetListOfResources(string path, string pattern, bool excludeSubfolders, string[] excludeFilesWithNames, IXmlProcessorEngine engine)
        {
            FileResource baseResource = PeekFileResource(engine);
            if (baseResource == null)
            {
                throw new ConfigurationProcessingException(
                    string.Format("Error processing include-folder path: {0}. IncludeFolder MUST be used in a FileResource", path));
            }

            // Joins with a backslash, so a base path of C:\app and a path of "conf" give
            // C:\app\conf.
            var completePath = baseResource.FileBasePath + "\\" + path;

            var list = new List<string>();
            AddFilesFromPath(completePath, path, pattern, excludeSubfolders, excludeFilesWithNames, list);
            return list;
        }

        /// <summary>
        /// Adds to filenames the relative paths ('/'-separated, prefixed by the original path) of
        /// matching files in one directory, sorted by name, before those of its subfolders, so the
        /// order of included content is predictable.
        /// </summary>
        private void AddFilesFromPath(string completePath, string path, string pattern, bool excludeSubfolders, string[] ignoreFilesWithNames, List<string> filenames)
        {
            DirectoryInfo directory = new DirectoryInfo(completePath);

            // Exclusions match the whole file name, case-sensitively, because the Regex is built
            // without options: "web.*.config" excludes web.Release.config but not
            // Web.Release.config.
            List<string> regexPatterns = ignoreFilesWithNames.Select(WildCardToRegex).ToList();
            var filesSorted = from n in directory.GetFiles(pattern).OrderBy(x => x.Name)
                              where !regexPatterns.Any(y => MatchesRegexPattern(y, n.Name))
                              select n;

            filenames.AddRange(filesSorted.Select(file => path + "/" + file.Name));

            if (!excludeSubfolders)
            {
                var directories = from n in directory.GetDirectories()
                                  where !n.Name.EndsWith(Disabled)
                                  select n;

                foreach (var directoryInfo in directories)
                {
                    // Nested calls pass false because this branch only runs when recursion is on,
                    // so every depth is searched.
                    AddFilesFromPath(completePath + "/" + directoryInfo.Name,
                                     path + "/" + directoryInfo.Name,
                                     pattern, false, ignoreFilesWithNames, filenames);
                }
            }
        }

        public override string Name
        {
            get { return "include-folder"; }
        }

        /// <summary>
        /// A null node raises ArgumentNullException here instead of being passed to the base check.
        /// </summary>
        public override bool Accept(XmlNode node)
        {
            if (node == null) { throw new ArgumentNullException("node"); }
            return base.Accept(node);
        }

        /// <summary>
        /// Reads a non-public instance field, matching its name without regard to case, from the
        /// object's runtime type. It returns null when the object is null, the name is empty, or no
        /// such field is declared there.
        /// </summary>
        private static object GetField(object obj, string name)
        {
            if (obj != null && name.Length > 0)
            {
                FieldInfo fi = obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
                if (fi != null)
                {
                    return fi.GetValue(obj);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null unless the field exists, holds a non-empty Stack&lt;IResource&gt; and its
        /// top is a FileResource; GetListOfResources turns null into an error.
        /// </summary>
        private FileResource PeekFileResource(IXmlProcessorEngine engine)
        {
            object resourceStackObj = GetField(engine, "resourceStack");
            if (resourceStackObj == null)
            {
                return null;
            }
            var resourceStack = resourceStackObj as Stack<IResource>;
            if (resourceStack != null && resourceStack.Count > 0)
            {
                return resourceStack.Peek() as FileResource;
            }
            return null;
        }

        private void AddOriginComment(XmlDocument doc, string message)
        {
            if (doc.DocumentElement == null)
            {
                throw new ArgumentException("No DocumentElement present");
            }

            // Add comment to partial-component elements
            var partialComponents = doc.DocumentElement.SelectNodes("//partial-component");
            if (partialComponents == null )
            {
                return;
            }
            foreach (XmlElement partialComponent in partialComponents)
            {
                if (partialComponent.ParentNode != null)
                {
                    partialComponent.ParentNode.InsertBefore(doc.CreateComment(message), partialComponent);
                }
            }

            // Add comment to component elements
            var components = doc.DocumentElement.SelectNodes("//component");
            if (components == null)
            {
                return;
            }
            foreach (XmlElement component in components)
            {
                if (component.ParentNode != null)
                {
                    component.ParentNode.InsertBefore(doc.CreateComment(message), component);
                }
            }
        }

        private string WildCardToRegex(string pattern)
        {
            // Escapes the whole pattern, then turns the escaped * and ? back into .* and .;
            // anchors force a full-name match, so "web.*.config" becomes ^web\..*\.config$.
            return "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
        }

        private bool MatchesRegexPattern(string pattern, string input)
        {
            // A new Regex is built for every file and pattern pair checked.
            var regex = new Regex(pattern);
            return regex.Match(input).Success;
        }
    }
}
