// Stand-in for ServiceStack v3's ServiceStack.ServiceInterface.ServiceModel.ResponseStatus: the
// error the handler writes, as { "ResponseStatus": { "ErrorCode": ..., "Message": ... } }.
namespace ServiceStack.ServiceInterface.ServiceModel
{
    public class ResponseStatus
    {
        public string ErrorCode { get; set; }

        public string Message { get; set; }
    }
}
