/*
 * Exposes two DELETE endpoints under zenvalixapi/Settings/Email, one for email profiles and one
 * for email types. Each resolves its named delete pipeline, looks the entity up by id, returns 400
 * with a not-found message if the lookup gives null, and otherwise executes the pipeline and
 * returns 200 with an empty body.
 */
using System.Web.Http;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;
using ZenvaLix.SystemHttp.Attributes;

namespace ZenvaLix.SystemHttp.Controllers
{
    [RoutePrefix("zenvalixapi/Settings/Email")]
    [IsAuthenticated]
    [IsInRole(typeof(SettingsRole))]
    public class ZenvalixSettingsEmailDeleteController : ApiController
    {
        [Route("Profile/{emailProfileId}/delete")]
        public IHttpActionResult DeleteEmailProfile(int emailProfileId)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<EmailProfile>>("DeleteEmailProfile");
            var emailProfile = EmailProfile.Get(emailProfileId);
            if (emailProfile == null)
            {
                return BadRequest(string.Format("Email Profile with id {0} was not found.", emailProfileId));
            }
            
            pipeline.Execute(emailProfile);

            return Ok();
        }

        /// <summary>
        /// The {emailTypeId} route placeholder binds to the method parameter of the same name, so
        /// the two must be renamed together.
        /// </summary>
        [Route("Type/{emailTypeId}/delete")]
        public IHttpActionResult DeleteEmailType(int emailTypeId)
        {
            var pipeline = ObjectFactory.Instance.Resolve<IPipeline<EmailType>>("DeleteEmailType");
            var emailType = EmailType.Get(emailTypeId);
            if (emailType == null)
            {
                return BadRequest(string.Format("Email Type with id {0} was not found.", emailTypeId));
            }
            
            pipeline.Execute(emailType);

            return Ok();
        }
    }
}
