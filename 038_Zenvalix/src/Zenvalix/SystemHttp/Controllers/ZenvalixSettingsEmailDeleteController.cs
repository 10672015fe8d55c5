using System.Web;
using System.Web.Http;
using Zenvalix.EntitiesV2;
using Zenvalix.Infrastructure;
using System.Net.Http;
using Zenvalix.SystemHttp.Attributes;
using System;
using Zenvalix.Pipelines;

namespace Zenvalix.SystemHttp.Controllers
{
  [RoutePrefix("Zenvalixapi/Settings/Email")]
  [IsAuthenticated, IsInRole(typeof(SettingsRole))]
  public class ZenvalixSettingsEmailDeleteController : ApiController
  {
    [Route("Profile/{emailProfileId}/delete")]
    public IHttpActionResult DeleteEmailProfile(int emailProfileId)
    {
      var deleteEmailProfilePipeline = ObjectFactory.Instance.Resolve<IPipeline<EmailProfile>>("DeleteEmailProfile");
      var emailProfileToDelete = EmailProfile.Get(emailProfileId);
      if (emailProfileToDelete == null)
      {
        return BadRequest($"Email Profile with id {emailProfileId} was not found.");
      }

      deleteEmailProfilePipeline.Execute(emailProfileToDelete);

      return Ok();
    }

    [Route("Type/{emailTypeId}/delete")]
    public IHttpActionResult DeleteEmailType(int emailTypeId)
    {
      var deleteEmailTypePipeline = ObjectFactory.Instance.Resolve<IPipeline<EmailType>>("DeleteEmailType");
      var emailTypeToDelete = EmailType.Get(emailTypeId);
      if (emailTypeToDelete == null)
      {
        return BadRequest($"Email Type with id {emailTypeId} was not found.");
      }

      deleteEmailTypePipeline.Execute(emailTypeToDelete);

      return Ok();
    }
  }
}
