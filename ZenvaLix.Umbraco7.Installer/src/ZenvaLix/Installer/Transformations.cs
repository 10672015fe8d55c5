using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using System.Xml.Linq;
using Microsoft.Web.XmlTransform;

namespace ZenvaLix.Installer
{
    /// <summary>
    /// An XML document transform (XDT) of the site, by its virtual path; it applies to a config file in IIS integrated
    /// mode (one with a system.webServer section) only if onlyIfIisIntegrated is set, and within a web request only if
    /// requireHttpContext is set.
    /// </summary>
    public class Transformation
    {
        public Transformation(string virtualPath, bool onlyIfIisIntegrated = false, bool requireHttpContext = false)
        {
            VirtualPath = virtualPath;
            OnlyIfIisIntegrated = onlyIfIisIntegrated;
            RequireHttpContext = requireHttpContext;
        }

        public string VirtualPath { get; private set; }

        public bool OnlyIfIisIntegrated { get; private set; }

        public bool RequireHttpContext { get; private set; }
    }

    /// <summary>
    /// Applies transforms to a config file; disposing it writes the file, if the transforms changed its content.
    /// </summary>
    public class ConfigurationTransformer : IDisposable
    {
        private readonly FileInfo _targetConfig;
        private readonly XmlTransformableDocument _document = new XmlTransformableDocument { PreserveWhitespace = true };

        public ConfigurationTransformer(FileInfo targetConfig)
        {
            _targetConfig = targetConfig;
            _document.Load(targetConfig.FullName);
        }

        /// <summary>Applies the transform file; its errors go to the handler.</summary>
        public void Transform(FileInfo transformation, bool onlyIfIisIntegrated, Action<Exception> exceptionHandler)
        {
            try
            {
                if (onlyIfIisIntegrated && _document.SelectSingleNode("//system.webServer") == null)
                {
                    return;
                }
                using (var xmlTransformation = new XmlTransformation(transformation.FullName))
                {
                    if (!xmlTransformation.Apply(_document))
                    {
                        throw new InvalidOperationException("Could not apply " + transformation.FullName + " to " + _targetConfig.FullName);
                    }
                }
            }
            catch (Exception exception)
            {
                exceptionHandler(exception);
            }
        }

        /// <summary>Writes the file when the transforms changed more than its layout.</summary>
        public void Dispose()
        {
            if (!XNode.DeepEquals(XDocument.Load(_targetConfig.FullName), XDocument.Parse(_document.OuterXml)))
            {
                _document.Save(_targetConfig.FullName);
            }
            _document.Dispose();
        }
    }

    /// <summary>Merges the transforms, in their order, into a config file of the site; a transform that fails leaves the file as it was.</summary>
    public class XmlMerger
    {
        private readonly string _targetVirtualPath;
        private readonly Transformation[] _transformations;

        public XmlMerger(string targetVirtualPath, params Transformation[] transformations)
        {
            _targetVirtualPath = targetVirtualPath;
            _transformations = transformations;
        }

        public void DoMerge()
        {
            var errors = new List<Exception>();
            var transformer = new ConfigurationTransformer(new FileInfo(HostingEnvironment.MapPath(_targetVirtualPath)));
            foreach (var transformation in _transformations.Where(x => !x.RequireHttpContext || HttpContext.Current != null))
            {
                transformer.Transform(new FileInfo(HostingEnvironment.MapPath(transformation.VirtualPath)), transformation.OnlyIfIisIntegrated, errors.Add);
            }
            if (errors.Any())
            {
                throw new AggregateException("Could not merge " + _targetVirtualPath, errors);
            }
            transformer.Dispose();
        }
    }

    /// <summary>
    /// A config merge that keeps the site's ZenvaLix connection string: the value the target holds before the merge
    /// is set back after it.
    /// </summary>
    public abstract class MergeConfigKeepingConnectionStringValue
    {
        private string _targetDocumentPath;
        private string _connectionString;

        protected void InitializeTargetDocumentPath(string virtualPath)
        {
            _targetDocumentPath = HostingEnvironment.MapPath(virtualPath);
        }

        protected void ReadConnectionStringAttribute()
        {
            var element = ConnectionStringElement(XDocument.Load(_targetDocumentPath));
            _connectionString = element == null ? null : (string)element.Attribute("connectionString");
        }

        protected void SetConnectionStringAttribute()
        {
            var document = XDocument.Load(_targetDocumentPath, LoadOptions.PreserveWhitespace);
            var element = ConnectionStringElement(document);
            if (_connectionString != null && element != null && (string)element.Attribute("connectionString") != _connectionString)
            {
                element.SetAttributeValue("connectionString", _connectionString);
                document.Save(_targetDocumentPath);
            }
        }

        /// <summary>The element named "zenvaLix" (in any case) that carries a connection string.</summary>
        private static XElement ConnectionStringElement(XDocument document)
        {
            return document.Descendants().FirstOrDefault(x => string.Equals((string)x.Attribute("name"), "zenvaLix", StringComparison.OrdinalIgnoreCase) && x.Attribute("connectionString") != null);
        }
    }
}
