/*
 * Turns a serialized byte array back into a Courier item of type T, and logs each call and any
 * failure. The cast to Item always holds because T is constrained to Item.
 */
using System;
using Umbraco.Courier.Core;
using Umbraco.Courier.Core.Serialization;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Umbraco7.UaaS.Deserializers {
    public class CourierItemDeserializer<T> : ICourierItemDeserializer where T : Item {
        protected ILoggingService LoggingService { get; set; }
        public CourierItemDeserializer(ILoggingService loggingService) {
            LoggingService = loggingService;
        }

        public Item HandleDeserialize(ItemIdentifier id, byte[] item) {
            try {
                LoggingService.Log<CourierItemDeserializer<T>>("HandleDeserialize called on item with id: " + id);
                return (Item) Serializer.Deserialize<T>(item);
            }
            catch(Exception e) {
                LoggingService.Log<CourierItemDeserializer<T>>(e);
                // The exception is rethrown after logging, so the caller still gets the original
                // exception with its stack trace.
                throw;
            }
        }
    }
}
