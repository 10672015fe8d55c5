// Stands in for the Sitecore kernel's configuration factory and context (Sitecore.Configuration.Factory,
// Sitecore.Context): the host's configuration is App_Config/Sitecore.config in the application's folder (a <sitecore>
// element with <sites>, <items>, <databases> and <pipelines>); a database is made once, with the host's items and then
// the data providers that its <dataProvider type="..."> elements name; an object is made from its type attribute, with
// the objects its <param type="..."> elements name as the constructor's arguments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Sitecore.Data;
using Sitecore.Data.DataProviders;
using Sitecore.Globalization;

namespace Sitecore.Configuration
{
    public static class Factory
    {
        private static XmlDocument _configuration;
        private static readonly Dictionary<string, Database> Databases = new Dictionary<string, Database>(StringComparer.OrdinalIgnoreCase);

        internal static XmlNode GetConfigNode(string xpath)
        {
            if (_configuration == null)
            {
                var configuration = new XmlDocument();
                configuration.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Config", "Sitecore.config"));
                _configuration = configuration;
            }
            return _configuration.DocumentElement.SelectSingleNode(xpath);
        }

        public static Database GetDatabase(string name)
        {
            lock (Databases)
            {
                Database database;
                if (Databases.TryGetValue(name, out database))
                    return database;

                var node = GetConfigNode("databases/database[@id='" + name + "']");
                if (node == null)
                    throw new InvalidOperationException("Could not find configuration node: databases/database[@id='" + name + "']");
                database = new Database(name);
                database.AddDataProvider(new ConfigurationItems(GetConfigNode("items")));
                foreach (XmlElement provider in node.SelectNodes("dataProviders/dataProvider"))
                    database.AddDataProvider((DataProvider)CreateObject(provider));
                Databases[name] = database;
                return database;
            }
        }

        internal static object CreateObject(XmlElement node)
        {
            var type = Type.GetType(node.GetAttribute("type"), true);
            var parameters = node.SelectNodes("param").Cast<XmlElement>().Select(CreateObject).ToArray();
            return Activator.CreateInstance(type, parameters);
        }
    }
}

namespace Sitecore
{
    using Sitecore.Configuration;

    /// <summary>The context of a request: the site of the configuration (the first &lt;site&gt;) with its databases and language.</summary>
    public static class Context
    {
        private static XmlElement Site
        {
            get { return (XmlElement)Factory.GetConfigNode("sites/site"); }
        }

        public static string GetSiteName()
        {
            return Site.GetAttribute("name");
        }

        public static Database Database
        {
            get { return Factory.GetDatabase(Site.GetAttribute("database")); }
        }

        public static Database ContentDatabase
        {
            get { return Factory.GetDatabase(Site.GetAttribute("content")); }
        }

        public static Language Language
        {
            get { return Language.Parse(Site.GetAttribute("language")); }
        }
    }
}
