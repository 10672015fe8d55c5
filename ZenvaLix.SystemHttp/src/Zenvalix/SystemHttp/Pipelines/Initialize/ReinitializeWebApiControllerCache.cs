/*
 * Runs as an initialization pipeline task that forces Web API to rebuild its controller discovery.
 * It deletes the cached controller type file, clears the configuration's private initialized flag,
 * maps attribute routes if none are registered under that route name, and then re-runs
 * initialization. The flag must be cleared before EnsureInitialized, because EnsureInitialized
 * does nothing on a configuration already marked as initialized.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Web.Http;
using System.Web.Http.Dispatcher;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Initialization;

namespace ZenvaLix.SystemHttp.Pipelines.Initialize
{
    public class ReinitializeWebApiControllerCache : IPipelineTask<InitializeArgs>
    {
        public PipelineExecutionResult Execute(InitializeArgs subject)
        {
            DeleteTheControllerTypeCacheFile();
            UninitializeWebApiConfiguration(GlobalConfiguration.Configuration);
            // The name check keeps a repeated run from mapping the attribute routes a second time.
            if (!GlobalConfiguration.Configuration.Routes.ContainsKey("MS_attributerouteWebApi"))
            {
                GlobalConfiguration.Configuration.MapHttpAttributeRoutes();
            }
            GlobalConfiguration.Configuration.EnsureInitialized();
            return PipelineExecutionResult.Success;
        }

        private void UninitializeWebApiConfiguration(HttpConfiguration configuration)
        {
            ExtractFieldInfoFromType(configuration.GetType(), "_initialized").SetValue(configuration, false);
        }

        private FieldInfo ExtractFieldInfoFromType(Type type, string fieldName)
        {
            // GetField with NonPublic does not return private fields declared on base classes, so
            // the loop walks up BaseType until the field is found. If the chain runs out, it
            // throws with the name of the starting type.
            FieldInfo fieldInfo = null;
            Type rootType = type;
            while (fieldInfo == null)
            {
                if (type == null)
                {
                    throw new Exception("Could not find the field: " + fieldName + " on type: " + rootType.Name);
                }
                fieldInfo = type.GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic);
                type = type.BaseType;
            }
            return fieldInfo;
        }

        private void DeleteTheControllerTypeCacheFile()
        {
            string fileName = "MS-ApiControllerTypeCache.xml";
            // BuildManager exposes the user cache file path only through this non-public static
            // method, so reflection is used to locate the file. Mono's BuildManager keeps no such
            // user cache file and has no such method, so there is nothing to delete there.
            var getUserCacheFilePath = typeof(System.Web.Compilation.BuildManager)
                        .GetMethod("GetUserCacheFilePath", BindingFlags.NonPublic | BindingFlags.Static);
            if (getUserCacheFilePath == null)
            {
                return;
            }
            string filePath = (string)getUserCacheFilePath.Invoke(null, new object[] { fileName });
            // A missing cache file is not an error, and deletion is simply skipped.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }
    }
}
