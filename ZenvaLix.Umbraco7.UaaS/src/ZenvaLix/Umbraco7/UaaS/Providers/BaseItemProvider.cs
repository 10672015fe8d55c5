/*
 * Shared base for item providers. Subclasses assign a Mapper and an Extractor, and the two
 * overrides hand packing and extraction to them, logging each call and any exception. Neither
 * override lets an exception escape to the caller.
 */
using System;

using Umbraco.Courier.Core;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Configuration;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Umbraco7.UaaS.Extractors;
using ZenvaLix.Umbraco7.UaaS.Mappers;

namespace ZenvaLix.Umbraco7.UaaS.Providers
{
    public abstract class BaseItemProvider : ItemProvider
    {
        protected IMapper Mapper { get; set; }
        protected IExtractor Extractor { get; set; }

        /// <summary>
        /// The same item is returned whether Extractor succeeds or throws; a failure is only
        /// logged.
        /// </summary>
        public override Item HandleExtract(Item item)
        {
            try
            {
                ObjectFactory.Instance.Resolve<ILoggingService>().Log<BaseItemProvider>("HandleExtract called on item with id: " +  item.ItemId);

                Extractor.Extract(item);
                // Managed thread components are released only on the success path, after the
                // extractor finishes.
                ManagedThreadLifestyle.ReleaseManagedThreadComponents();
                return item;
            }
            catch (Exception ex)
            {
                ObjectFactory.Instance.Resolve<ILoggingService>().Log<BaseItemProvider>(ex);
            }
            return item;
        }

        public override Item HandlePack(ItemIdentifier id)
        {
            try
            {
                ObjectFactory.Instance.Resolve<ILoggingService>().Log<BaseItemProvider>("HandlePack called on item with id: " + id);

                 var item = Mapper.MapToItem(id);
                 // The same release happens here only after the mapper returns without throwing.
                 ManagedThreadLifestyle.ReleaseManagedThreadComponents();
                 return item;
            }
            catch (Exception ex)
            {
                ObjectFactory.Instance.Resolve<ILoggingService>().Log<BaseItemProvider>(ex);
            }
            // Null is returned after a logged exception, matching what the mappers return for a
            // missing item.
            return null;
        }
    }
}
