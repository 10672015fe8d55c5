/*
 * Exposes delete endpoints for email profiles and email types, limited to authenticated users in
 * the settings role. Each action resolves a named delete pipeline from the object factory and
 * loads the entity by the route id. It answers 400 with a not-found message when the lookup yields
 * null; otherwise it hands the entity to the pipeline and returns 200 with no body.
 */
using System.Web;
using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using System.Net.Http;
using ZenvaLix.SystemHttp.Attributes;
using System;
using ZenvaLix.Pipelines;

namespace ZenvaLix.SystemHttp.Controllers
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

      // The actual deletion work is whatever the "DeleteEmailProfile" pipeline runs; this action
      // adds no checks beyond the entity existing.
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
