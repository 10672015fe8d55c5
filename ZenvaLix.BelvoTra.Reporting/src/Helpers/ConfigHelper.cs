/*
 * Stores BelvoTraSettings as XML in BelvoTra.config, in the package folder under
 * ~/umbraco/zenvalix/belvotra. Reads go through GetConfig, which first writes a default file when
 * none exists and then deserializes the file. SaveConfig overwrites the file with the given
 * settings without that existence check.
 */
using System.Data.SqlTypes;
using System.IO;
using System.Xml.Serialization;
using umbraco.IO;

namespace ZenvaLix.BelvoTra.Reporting.Helpers
{
    /// <summary>
    /// A helper class wrapping all configuration logic for the BelvoTra config
    /// </summary>
    public class ConfigHelper
    {
        /// <summary>
        /// Returns a config POCO based on the data from the local config file on the server
        /// </summary>
        /// <returns>
        /// Returns a BelvoTraSettings POCO
        /// </returns>
        public static BelvoTraSettings GetConfig()
        {
            var pathToConfig = GetConfigFilePath();
            // This must run before the read, so that a first call on a fresh install deserializes
            // the defaults instead of hitting a missing file.
            EnsureConfigExists(pathToConfig);
            return GetValueFromFile(pathToConfig);
        }
        public static void SaveConfig(BelvoTraSettings config)
        {
            var pathToConfig = GetConfigFilePath();
            SaveSettingsFile(config, pathToConfig);
        }
        #region Private Methods

        private static string GetConfigFilePath()
        {
            const string configFileName = "BelvoTra.config";
            // Resolves to ~/umbraco/zenvalix/belvotra/BelvoTra.config on disk, the same folder as
            // the package pages.
            var folderPath = IOHelper.MapPath("~/umbraco/zenvalix/belvotra");
            return Path.Combine(folderPath, configFileName);
        }

        private static void EnsureConfigExists(string path)
        {
            if (File.Exists(path)) return;
            CreateEmptySettingsFile(path);
        }
        private static void CreateEmptySettingsFile(string path)
        {
            // Both last ids start at zero. The modified time starts at SqlDateTime.MinValue, the
            // earliest value a SQL Server datetime can hold, rather than DateTime.MinValue, which
            // that type cannot store.
            var settings = new BelvoTraSettings
            {
                LastCustomerId = 0,
                LastProductId = 0,
                LastProductModifiedDateTime = SqlDateTime.MinValue.Value
            };
            SaveSettingsFile(settings, path);
            PackageActionsHelpers.loadTargetConfigAsXml(path);
        }

        private static void SaveSettingsFile(BelvoTraSettings settings, string path)
        {
            try
            {
                // The serializer is built from the runtime type of settings, so an instance of a
                // subclass is written with its own members.
                var serializer = new XmlSerializer(settings.GetType());
                // StreamWriter creates the file or truncates an existing one, so each save
                // replaces the whole file.
                TextWriter writer = new StreamWriter(path);
                serializer.Serialize(writer, settings);
                writer.Close();
            }
            catch
            {
            }
        }

        private static BelvoTraSettings GetValueFromFile(string path)
        {
            var serializer = new XmlSerializer(typeof(BelvoTraSettings));
            // Malformed or mismatched XML makes Deserialize throw, and the exception reaches the
            // caller of GetConfig.
            TextReader reader = new StreamReader(path);
            var settings = (BelvoTraSettings)serializer.Deserialize(reader);
            reader.Close();
            return settings;
        }
        #endregion
    }
}
