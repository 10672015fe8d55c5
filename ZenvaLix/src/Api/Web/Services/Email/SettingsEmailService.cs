/*
 * Handles DELETE requests for email profiles and email types. Each route supplies an integer id,
 * and the handler deletes the matching entity through its static Delete predicate, with no checks
 * or cascading done here.
 */
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Api.Web.Services.Email
{
    [Route("/Settings/Email/Profile/{EmailProfileId}/delete")]
    public class DeleteEmailProfile : IReturnVoid
    {
        public int EmailProfileId { get; set; }
    }

    [Route("/Settings/Email/Type/{EmailTypeId}/delete")]
    public class DeleteEmailType : IReturnVoid
    {
        /// <summary>
        /// Bound from the {EmailTypeId} segment of the route.
        /// </summary>
        public int EmailTypeId{ get; set; }
    }

    public class SettingsEmailService : Service, IPelbeRenService
    {
        public void Delete(DeleteEmailProfile request)
        {
            EmailProfile.Delete(x => x.EmailProfileId == request.EmailProfileId);
        }

        public void Delete(DeleteEmailType request)
        {
            EmailType.Delete(x => x.EmailTypeId == request.EmailTypeId);

        }
    }
}
