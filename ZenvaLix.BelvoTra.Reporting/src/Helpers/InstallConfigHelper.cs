/*
 * Writes the BelvoTra installation settings into three site config files: app settings in
 * web.config, a scheduled task url in umbracoSettings.config, and an extra task in the zenvaLix
 * checkout pipeline. The constructor resolves every path and opens a ConfigFileManager for each
 * file, so any public setter can be called right away. InstallBelvoTraConfigSettings backs up all
 * three files before changing any of them, then runs the three setters in turn. Each setter saves
 * its own file, so a failure in a later step leaves the earlier files already changed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using log4net;
using ZenvaLix.BelvoTra.Reporting.Constants;

namespace ZenvaLix.BelvoTra.Reporting.Helpers
{
    public class InstallConfigHelper
    {
        #region Fields & Constructors

        /// <summary>
        /// Absolute disk paths from PackageActionsHelpers.GetLocalPath, set once in
        /// InitializePaths. The two ToMerge paths point at the .example copies and are used only
        /// when the managers are opened.
        /// </summary>
        private string _webConfigFullPath;
        private string _umbracoSettingsConfigFullPath;
        private string _zenvalixCheckoutPipelineConfigFullPath;
        private string _umbracoSettingsConfigToMergeFullPath;
        private string _zenvalixCheckoutPipelineConfigToMergeFullPath;

        /// <summary>
        /// Each manager is opened in InitializeConfigs and saved by its matching Save method. The
        /// umbracoSettings and checkout managers are opened with the .example file as a second
        /// argument.
        /// </summary>
        private ConfigFileManager _webConfig;
        private ConfigFileManager _umbracoSettingsConfig;
        private ConfigFileManager _zenvalixCheckoutPipelineConfig;

        public InstallConfigHelper()
        {
            // Paths must be set before the configs are opened, because InitializeConfigs reads
            // them.
            InitializePaths();
            InitializeConfigs();
        }

        #endregion

        #region Public methods
        public void InstallBelvoTraConfigSettings(string belvoTraUrl, string accountKey, string retailerKey, string loadMissingOrdersUrl)
        {
            // Backups come first, so every file is copied before its first write.
            BackUpUmbracoSettingsConfig();
            BackUpCheckoutPipelineConfig();
            BackUpWebConfig();

            SetKeysInWebConfig(belvoTraUrl, accountKey, retailerKey);
            // loadMissingOrdersUrl becomes the url of the ordersToBelvoTra scheduled task.
            SetScheduledTask(loadMissingOrdersUrl);
            SetCheckoutPipeline();
        }

        public void SetKeysInWebConfig(string belvoTraUrl, string accountKey, string retailerKey)
        {
            var webConfigKeys = new Dictionary<string, string>
            {
                { WebConfigKeys.AccountUrl, belvoTraUrl },
                { WebConfigKeys.AccountKey, accountKey },
                { WebConfigKeys.RetailerKey, retailerKey }
            };
            setKeysInWebConfig(webConfigKeys);
        }

        public void SetScheduledTask(string path)
        {
            addScheduledTaskToConfig(_umbracoSettingsConfig, "ordersToBelvoTra", path);
            SaveUmbracoSettingsConfig();
        }

        public void SetCheckoutPipeline()
        {
            // The manager's copy is saved first, so the file on disk holds its state before being
            // reloaded below as a plain XmlDocument; the edit is made on that reloaded copy.
            SaveCheckoutPipelineConfig();
            var xmlDoc = new XmlDocument();
            xmlDoc.Load(_zenvalixCheckoutPipelineConfigFullPath);

            var newElement = xmlDoc.CreateElement("value");
            newElement.InnerText = "${Checkout.SendOrderToBelvoTra}";

            // Takes the first tasks array in the document. If there is none, the method returns,
            // leaving the file as saved above with no task added.
            var lastElement = xmlDoc.SelectSingleNode("configuration/components/component/parameters/tasks/array");
            if (lastElement == null) { return; }
            // Appends the value as the last child. Nothing checks for an existing entry, so
            // calling this twice adds the task twice.
            lastElement.InsertAfter(newElement, lastElement.LastChild);

            xmlDoc.Save(_zenvalixCheckoutPipelineConfigFullPath);
        }
        #endregion

        #region Private methods

        private void setKeysInWebConfig(Dictionary<string, string> keys)
        {
            // Each key is written on its own. A failure is logged and the loop moves on, and the
            // file is saved once after all keys, so one bad key does not stop the others.
            foreach (var x in keys)
            {
                try
                {
                    setKeyInWebConfig(x.Key, x.Value);
                }
                catch (Exception e)
                {
                    _logger.Error(e);
                }
            }
            // All keys have been added to the config
            SaveWebConfig();
        }
        private void setKeyInWebConfig(string key, string value)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                // An empty or whitespace key throws here, and setKeysInWebConfig catches and logs
                // the exception.
                throw new ArgumentNullException("key", "No key has been supplied. Could not write config.");
            }
            addAppSettingValue(_webConfig, key, value);
        }

        private void InitializePaths()
        {
            _webConfigFullPath = PackageActionsHelpers.GetLocalPath("~/web.config");
            _umbracoSettingsConfigFullPath = PackageActionsHelpers.GetLocalPath("~/config/umbracoSettings.config");
            _umbracoSettingsConfigToMergeFullPath = PackageActionsHelpers.GetLocalPath("~/config/umbracoSettings.config.example");
            _zenvalixCheckoutPipelineConfigFullPath = PackageActionsHelpers.GetLocalPath("~/umbraco/zenvalix/pipelines/checkout.config");
            _zenvalixCheckoutPipelineConfigToMergeFullPath = PackageActionsHelpers.GetLocalPath("~/umbraco/zenvalix/pipelines/checkout.config.example");
        }

        private void InitializeConfigs()
        {
            _webConfig = LoadConfigFile(_webConfigFullPath);
            _umbracoSettingsConfig = LoadConfigFile(_umbracoSettingsConfigFullPath, _umbracoSettingsConfigToMergeFullPath);
            _zenvalixCheckoutPipelineConfig = LoadConfigFile(_zenvalixCheckoutPipelineConfigFullPath,
                _zenvalixCheckoutPipelineConfigToMergeFullPath);
        }

        private static ConfigFileManager LoadConfigFile(string configPath)
        {
            var config = new ConfigFileManager(configPath);
            if (config == null)
                throw new ArgumentNullException("config", "An error occurred while opening the web.config file. Installation was unsuccessful.");
            return config;
        }

        private static ConfigFileManager LoadConfigFile(string configPath, string mergeFrom)
        {
            var config = new ConfigFileManager(configPath, mergeFrom, false, string.Empty);
            if (config == null)
                throw new ArgumentNullException("config", "An error occurred while opening the web.config file. Installation was unsuccessful.");
            return config;
        }
        private void addAppSettingValue(ConfigFileManager config, string key, string value)
        {
            // For the account key this yields
            // /configuration/appSettings/add[@key='BelvoTra.ApiKey.Account']/@value.
            var xPath = string.Format("/configuration/appSettings/add[@key='{0}']/@value", key);
            config.ReplaceXPathValues(xPath, value);
        }

        private void addScheduledTaskToConfig(ConfigFileManager config, string alias, string url)
        {
            // The trailing "/@" takes the attribute name, e.g.
            // .../task[@alias='ordersToBelvoTra']/@url.
            var xPath = string.Format("/settings/scheduledTasks/task[@alias='{0}']/@", alias);
            config.ReplaceXPathValues(xPath + "url", url);
        }

        private void BackUpWebConfig()
        {
            PackageActionsHelpers.BackupExistingXmlConfig(_webConfigFullPath);
        }

        private void BackUpUmbracoSettingsConfig()
        {
            PackageActionsHelpers.BackupExistingXmlConfig(_umbracoSettingsConfigFullPath);
        }

        private void BackUpCheckoutPipelineConfig()
        {
            PackageActionsHelpers.BackupExistingXmlConfig(_zenvalixCheckoutPipelineConfigFullPath);
        }

        private void SaveWebConfig()
        {
            _webConfig.Save();
        }
        private void SaveUmbracoSettingsConfig()
        {
            _umbracoSettingsConfig.Save();
        }

        private void SaveCheckoutPipelineConfig()
        {
            _zenvalixCheckoutPipelineConfig.Save();
        }
        #endregion

        /// <summary>
        /// Static logger for this class, used to record keys that could not be written.
        /// </summary>
        private static readonly ILog _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    }
}
