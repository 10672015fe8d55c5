/*
 * Response holding the Guid of a created order audit.
 */
namespace ZenvaLix.SystemHttp.Models
{
    public class CreateOrderAuditResponse
    {
        public System.Guid Guid { get; set; }
    }
}
