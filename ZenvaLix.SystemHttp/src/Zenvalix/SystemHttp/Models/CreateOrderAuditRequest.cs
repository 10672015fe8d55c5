/*
 * Request body holding the message for a new order audit.
 */
namespace ZenvaLix.SystemHttp.Models
{
    public class CreateOrderAuditRequest
    {
        public string Message { get; set; }
    }
}
