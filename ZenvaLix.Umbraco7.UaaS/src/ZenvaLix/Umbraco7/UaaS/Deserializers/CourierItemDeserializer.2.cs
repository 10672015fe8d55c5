/*
 * Turns a serialized byte array back into an item of type T with the Courier Serializer. It logs
 * the identifier at debug level first, and on any exception it logs the error and then rethrows it
 * to the caller.
 */
using System;
using ZenvaLix.Infrastructure.Logging;
using Umbraco.Courier.Core;
using Umbraco.Courier.Core.Serialization;

namespace ZenvaLix.Umbraco7.UaaS.Deserializers
{
	public class CourierItemDeserializer<T> : ICourierItemDeserializer where T : Item
	{
		protected ILoggingService LoggingService { get; set; }

		public CourierItemDeserializer(ILoggingService loggingService)
		{
			LoggingService = loggingService;
		}

		public Item HandleDeserialize(ItemIdentifier id, byte[] item)
		{
			try
			{
				LoggingService.Debug<CourierItemDeserializer<T>>("HandleDeserialize called on item with id: {Id}", id);
				var result = Serializer.Deserialize<T>(item);
				return result;
			}
			catch (Exception exception)
			{
				LoggingService.Error<CourierItemDeserializer<T>>(exception);
				// A bare throw keeps the original stack trace after the error has been logged.
				throw;
			}
		}
	}
}
