using System;
using System.Net;
using ZenvaLix.Catalog.Models;

namespace ZenvaLix.SystemHttp.Mappers
{
    /// <summary>
    /// Builds the result of one item of a batch request: the item's guid, a message and the
    /// outcome's name.
    /// </summary>
    public static class OperationResponseMapper
    {
        public static OperationResponse MapTo(Guid guid, string message, HttpStatusCode statusCode)
        {
            return new OperationResponse
            {
                Guid = guid,
                Message = message,
                StatusCode = statusCode.ToString()
            };
        }

        public static OperationResponse MapTo(Guid guid, string message, OperationResponseStatusCode statusCode)
        {
            return new OperationResponse
            {
                Guid = guid,
                Message = message,
                StatusCode = statusCode.ToString()
            };
        }
    }
}
