/*
 * Lets the back office manage app packages over ServiceStack routes: upload a package, install or
 * uninstall an app, list installed app manifests and read the configured request size limit. Each
 * handler packs its input into pipeline arguments, runs the matching pipeline injected through the
 * constructor, and reads any result back from those same argument objects. Upload and install both
 * use the App_Data\TEMP folder mapped on the server. Manifests that come out of the pipelines are
 * copied into the API's own manifest model before they are returned.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Configuration;
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using ZenvaLix.Apps;
using ZenvaLix.Extensions;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.GetAllInstalledAppManifests;
using ZenvaLix.Pipelines.InstallApp;
using ZenvaLix.Pipelines.UninstallApp;
using ZenvaLix.Pipelines.UploadApp;
using ZenvaLix.Web.Api.AuthenticateAttributes;
using ZenvaLix.Web.Api.Model;

namespace ZenvaLix.Web.Api.Services.Apps
{
    /// <summary>
    /// Carries the uploaded package file; the handler returns the manifest that the upload pipeline
    /// sets on its response.
    /// </summary>
    [Route("/Apps/uploadapp")]
    public class UploadAppRequest : IReturn<Model.AppManifest>
    {
        public UploadFile App { get; set; }
    }

    /// <summary>
    /// FileName and AppName go unchanged to the install pipeline, with the temp folder as the
    /// source path.
    /// </summary>
    [Route("/Apps/installapp")]
    public class InstallAppRequest:IReturnVoid
    {
        public string FileName { get; set; }
        public string AppName { get; set; }
    }

    [Route("/Apps/requestLength")]
    public class MaxRequestLengthRequest : IReturn<int>
    {
    }

    [Route("/Apps/installedapps")]
    public class GetAllInstalledAppManifestsRequest : IReturn<Model.AppManifest>
    {
    }

    [Route("/Apps/uninstallapp")]
    public class UninstallAppRequest:IReturnVoid
    {
        public string AppName { get; set; }
    }

    public class AppsService : Service, IWebService
    {
        private readonly IPipeline<IPipelineArgs<ZenvaLix.Pipelines.UploadApp.UploadAppRequest, UploadAppResponse>> _uploadAppPipeline;
        private readonly IPipeline<InstallAppArgs> _installAppPipeline;
        private readonly IPipeline<GetAllInstalledAppManifestArgs> _getAllInstalledAppManifestPipeline;
        private readonly IPipeline<UninstallAppPipelineArgs> _uninstallAppPipeline;

        /// <summary>
        /// The container supplies all four pipelines; the service keeps no other state.
        /// </summary>
        public AppsService(IPipeline<IPipelineArgs<ZenvaLix.Pipelines.UploadApp.UploadAppRequest, UploadAppResponse>> uploadAppPipeline,
                      IPipeline<InstallAppArgs> installAppPipeline, 
                      IPipeline<GetAllInstalledAppManifestArgs> getAllInstalledAppManifestPipeline, 
                      IPipeline<UninstallAppPipelineArgs> uninstallAppPipeline)
        {
            _uploadAppPipeline = uploadAppPipeline;
            _installAppPipeline = installAppPipeline;
            _getAllInstalledAppManifestPipeline = getAllInstalledAppManifestPipeline;
            _uninstallAppPipeline = uninstallAppPipeline;
        }

        [IsAuthenticated]
        public Model.AppManifest Post(UploadAppRequest request)
        {
            // The pipeline has a request type with the same name as this one, so its type is fully
            // qualified. The response starts empty, and its AppMainFest is read back after
            // Execute.
            var args = new UploadAppPipelineArgs(
                new ZenvaLix.Pipelines.UploadApp.UploadAppRequest(request.App, 
                    HttpContext.Current.Server.MapPath("~\\App_Data\\TEMP\\")), 
                    new ZenvaLix.Pipelines.UploadApp.UploadAppResponse());

            _uploadAppPipeline.Execute(args);

            return ConvertToApiManifest(args.Response.AppMainFest);
        }

        [IsAuthenticated]
        public void Post(InstallAppRequest request)
        {
            // The source path is the same mapped temp folder that the upload pipeline is given.
            _installAppPipeline.Execute(new InstallAppArgs()
            {
                SourcePath = HttpContext.Current.Server.MapPath("~\\App_Data\\TEMP\\"),
                AppName = request.AppName,
                FileName = request.FileName
            });
        }

        public int Get(MaxRequestLengthRequest request)
        {
            // ASP.NET gives maxRequestLength in kilobytes, so 4096 means a 4 MB request limit.
            var httpRuntime = HttpContext.Current.GetSection("system.web/httpRuntime") as HttpRuntimeSection;

            return httpRuntime.MaxRequestLength;
        }

        public IList<Model.AppManifest> Get(GetAllInstalledAppManifestsRequest request)
        {
            // The list is created here so the pipeline has somewhere to add manifests; each one is
            // then converted in the order the pipeline left it.
            var args = new GetAllInstalledAppManifestArgs
                {
                    AppManifests = new List<ZenvaLix.Apps.AppManifest>()
                };
            _getAllInstalledAppManifestPipeline.Execute(args);
            var result = new List<Model.AppManifest>();
            args.AppManifests.ForEach(x=>result.Add(ConvertToApiManifest(x)));

            return result;
        }

        [IsAuthenticated]
        public void Post(UninstallAppRequest request)
        {
            // ResetApplication is fixed to true, so every uninstall through this endpoint asks the
            // pipeline for an application reset.
            _uninstallAppPipeline.Execute(new UninstallAppPipelineArgs
                {
                    AppName = request.AppName,
                    ResetApplication = true
                });
        }

        /// <summary>
        /// Copies ten manifest fields one by one; a field not listed here does not reach the
        /// client.
        /// </summary>
        private Model.AppManifest ConvertToApiManifest(ZenvaLix.Apps.AppManifest appMainFest)
        {
            return new Model.AppManifest
                {
                    Id = appMainFest.Id,
                    Title = appMainFest.Title,
                    Version = appMainFest.Version,
                    Authors = appMainFest.Authors,
                    Owners = appMainFest.Owners,
                    IconUrl = appMainFest.IconUrl,
                    Description = appMainFest.Description,
                    AppFileName = appMainFest.AppFileName,
                    ReleaseNotes = appMainFest.ReleaseNotes,
                    DocumentationUrl = appMainFest.DocumentationUrl
                };
        }

    }
}
