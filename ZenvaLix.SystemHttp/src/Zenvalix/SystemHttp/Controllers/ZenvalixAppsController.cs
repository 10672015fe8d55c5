/*
 * Exposes app management over Web API: listing installed app manifests, reporting the upload size
 * limit, uploading an app package, installing it and uninstalling it. Each action resolves a
 * pipeline from ObjectFactory, fills an args object from the request and runs it, and results come
 * back through that same args object. The upload and install actions map the same App_Data TEMP
 * folder, so both pipelines are given one physical folder to work in.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Configuration;
    using System.Web.Http;
using ZenvaLix.Apps;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.GetAllInstalledAppManifests;
using ZenvaLix.Pipelines.InstallApp;
using ZenvaLix.Pipelines.UploadApp;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.UninstallApp;

namespace ZenvaLix.SystemHttp.Controllers
{
    /// <summary>
    /// These attributes sit on the class, so every route below requires them, and no action adds or
    /// lifts a check of its own.
    /// </summary>
    [IsAuthenticated]
    [IsInRole(typeof(SettingsRole))]
    [RoutePrefix("Zenvalixapi/Apps")]
    public class ZenvalixAppsController : ApiController
    {
        [Route("installedapps")]
        public IHttpActionResult GetInstalledApps()
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<GetAllInstalledAppManifestArgs>>();
            // The list is created here so the pipeline can add to it; with no apps installed the
            // response is an empty JSON array, not null.
            var args = new GetAllInstalledAppManifestArgs { AppManifests = new List<AppManifest>() };
            pipeline.Execute(args);

            var appsList = new List<AppManifestDto>();

            args.AppManifests.ForEach(x => appsList.Add(this.ConvertToApiManifest(x)));

            return this.Ok(appsList);
        }

        [Route("requestLength")]
        public IHttpActionResult GetMaxRequestLength()
        {
            // MaxRequestLength in httpRuntime is given in kilobytes, so the stock 4096 means 4 MB,
            // which lets the client refuse an oversized upload before posting it. A missing
            // section returns 500.
            var section = HttpContext.Current.GetSection("system.web/httpRuntime") as HttpRuntimeSection;
            if (section == null)
            {
                return InternalServerError();
            }

            var maxRequestLength = section.MaxRequestLength;
            return Ok(maxRequestLength);
        }

        [Route("uploadapp")]
        public IHttpActionResult Post(UploadAppRequest request)
        {
            // Virtual path under the site root; MapPath turns it into the physical folder handed
            // to the upload pipeline.
            const string tempStorage = @"~\App_Data\TEMP\";
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<ZenvaLix.Pipelines.UploadApp.UploadAppRequest, UploadAppResponse>>>();
            var args = new UploadAppPipelineArgs(
                new ZenvaLix.Pipelines.UploadApp.UploadAppRequest(
                    request.App,
                    HttpContext.Current.Server.MapPath(tempStorage)),
                new UploadAppResponse());

            pipeline.Execute(args);

            // The upload pipeline has to set Response.AppMainFest, because it is read here right
            // after Execute.
            var appManifestDto = this.ConvertToApiManifest(args.Response.AppMainFest);

            return this.Ok(appManifestDto);
        }

        [Route("installapp")]
        public IHttpActionResult Post(InstallAppRequest request)
        {
            // Same path as in the upload action, so the install pipeline gets the same physical
            // folder as SourcePath.
            const string tempStorage = @"~\App_Data\TEMP\";

            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<InstallAppArgs>>();
            var args = new InstallAppArgs
            {
                SourcePath = HttpContext.Current.Server.MapPath(tempStorage),
                AppName = request.AppName,
                FileName = request.FileName
            };

            pipeline.Execute(args);

            return this.Ok();
        }

        [Route("uninstallapp")]
        public IHttpActionResult Post(UninstallAppRequest request)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<UninstallAppPipelineArgs>>();
            var args = new UninstallAppPipelineArgs
            {
                AppName = request.AppName,
                ResetApplication = true
            };

            pipeline.Execute(args);

            return this.Ok();
        }

        /// <summary>
        /// Copies the manifest field by field into the transport DTO, so any new manifest field has
        /// to be added here before the client can see it.
        /// </summary>
        private AppManifestDto ConvertToApiManifest(AppManifest appMainFest)
        {
            return new AppManifestDto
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

        public class UploadAppRequest
        {
            public UploadFile App { get; set; }
        }

        public class InstallAppRequest
        {
            public string FileName { get; set; }
            public string AppName { get; set; }
        }

        public class UninstallAppRequest
        {
            public string AppName { get; set; }
        }
    }
}
