/*
 * Exposes app management over HTTP to authenticated users in the settings role. It lists installed
 * app manifests, reports the configured maximum request length, and uploads, installs and
 * uninstalls apps. Each app action resolves a pipeline from the object factory, fills an args
 * object, executes the pipeline, and reads any result back from that same args object. Upload and
 * install are both given the App_Data\TEMP folder, so install reads from the folder that upload is
 * given.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Configuration;
using System.Web.Http;
using ZenvaLix.Apps;
using ZenvaLix.Extensions;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.GetAllInstalledAppManifests;
using ZenvaLix.Pipelines.InstallApp;
using ZenvaLix.Pipelines.UninstallApp;
using ZenvaLix.Pipelines.UploadApp;
using ZenvaLix.SystemHttp.Attributes;
using ZenvaLix.SystemHttp.Models;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.SystemHttp.Controllers
{
    [IsAuthenticated]
    [IsInRole(typeof(SettingsRole))]
    [RoutePrefix("zenvalixapi/Apps")]

    public class ZenvalixAppsController : ApiController
    {
        [Route("installedapps")]
        public IHttpActionResult GetInstalledApps()
        {
            var pipeline = Infrastructure.ObjectFactory.Instance.Resolve<IPipeline<GetAllInstalledAppManifestArgs>>();
            // The list is created up front because pipeline tasks fill it in place, and it is read
            // back after Execute.
            var pipelineArgs = new GetAllInstalledAppManifestArgs { AppManifests = new List<AppManifest>() };
            pipeline.Execute(pipelineArgs);
            var result = new List<AppManifestDto>();
            pipelineArgs.AppManifests.ForEach(x => result.Add(ConvertToApiManifest(x)));

            return Ok(result);
        }

        [Route("requestLength")]
        public IHttpActionResult GetMaxRequestLength()
        {
            // MaxRequestLength comes from the httpRuntime configuration and is measured in
            // kilobytes. If the section cannot be read as an HttpRuntimeSection, the action
            // answers with a 500.
            var section = HttpContext.Current.GetSection("system.web/httpRuntime") as HttpRuntimeSection;
            if (section == null)
            {
                return InternalServerError();
            }
            var value = section.MaxRequestLength;
            return Ok(value);
        }

        /// <summary>
        /// The three Post overloads share a verb and are told apart only by their routes.
        /// </summary>
        [Route("uploadapp")]
        public IHttpActionResult Post(UploadAppRequest request)
        {
            var pipeline = Infrastructure.ObjectFactory.Instance.Resolve<IPipeline<IPipelineArgs<ZenvaLix.Pipelines.UploadApp.UploadAppRequest, UploadAppResponse>>>();
            // The API request carries only the uploaded file. The pipeline's own request type adds
            // the physical temp path, and the pipeline reports the manifest through the response
            // object.
            var pipelineArgs = new UploadAppPipelineArgs(
                    new ZenvaLix.Pipelines.UploadApp.UploadAppRequest(request.App, HttpContext.Current.Server.MapPath("~\\App_Data\\TEMP\\")),
                    new UploadAppResponse());

            pipeline.Execute(pipelineArgs);

            var result = ConvertToApiManifest(pipelineArgs.Response.AppMainFest);
            return Ok(result);
        }
        [Route("installapp")]
        public IHttpActionResult Post(InstallAppRequest request)
        {
            var pipeline = Infrastructure.ObjectFactory.Instance.Resolve<IPipeline<InstallAppArgs>>();
            // SourcePath is the same temp folder the upload pipeline receives. AppName and
            // FileName come straight from the client.
            var pipelineArgs = new InstallAppArgs { SourcePath = HttpContext.Current.Server.MapPath("~\\App_Data\\TEMP\\"), AppName = request.AppName, FileName = request.FileName };
            pipeline.Execute(pipelineArgs);

            return Ok();
        }
        [Route("uninstallapp")]
        public IHttpActionResult Post(UninstallAppRequest request)
        {
            var pipeline = Infrastructure.ObjectFactory.Instance.Resolve<IPipeline<UninstallAppPipelineArgs>>();
            // ResetApplication is always set, so every uninstall through this endpoint asks the
            // pipeline for an application reset.
            var pipelineArgs = new UninstallAppPipelineArgs { AppName = request.AppName, ResetApplication = true };
            pipeline.Execute(pipelineArgs);

            return Ok();
        }
        /// <summary>
        /// Copies the manifest field by field into the API DTO. A null manifest throws a
        /// NullReferenceException.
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
