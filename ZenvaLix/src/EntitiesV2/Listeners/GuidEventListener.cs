/*
 * Holds NHibernate event code. A pre-insert listener gives a new Guid to any entity whose
 * Guid-typed "Guid" property is still empty. A delete aggregator replaces the default delete with
 * a chain of entity delete listeners. Each listener returns null to pass, true to let the default
 * delete run, or false to stop it. The order-line listener detaches discounts, the product
 * listener removes related-product links, and the soft-delete listener flags an entity instead of
 * deleting it.
 */
namespace ZenvaLix.EntitiesV2.Listeners
{
    using System;
    using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using System.Threading;
	using System.Threading.Tasks;
	using NHibernate.Event;
	using NHibernate.Event.Default;
	using NHibernate.Persister.Entity;

	public class GuidEventListener : IPreInsertEventListener
    {
        public bool OnPreInsert(PreInsertEvent @event)
        {
            if( @event == null )
                return false;

            var entity = @event.Entity;

            if( entity == null )
                return false;

            // The lookup needs both the name and the Guid type. An entity without such a property
            // gets null here and is left as it is.
            var guid = entity
                .GetType()
                .GetProperty("Guid", typeof(Guid)) as PropertyInfo;

            // Yes, it's a guid
            if (guid != null && (Guid) guid.GetValue(entity, null) == Guid.Empty)
            {
                // Only an empty Guid is replaced, so a Guid set before saving is kept.
                var newGuid = Guid.NewGuid();
                guid.SetValue(entity, newGuid, null);

                // The insert writes from the event's state array, so keep it in step with the entity.
                var index = Array.IndexOf(@event.Persister.PropertyNames, "Guid");
                // If "Guid" is not a mapped property, only the entity object gets the new value.
                if (index >= 0)
                    @event.State[index] = newGuid;
            }

            return false;
        }

        public Task<bool> OnPreInsertAsync(PreInsertEvent @event, CancellationToken cancellationToken)
        {
            return Task.FromResult(OnPreInsert(@event));
        }
    }

	/// <summary>
	/// > Each time you have an operation that is dependant on another you will create a new Aggregator.
	/// > The aggregator is invoked from an listener and chain of listeners can be invoked.
	/// </summary>
	public class DeleteEventListenerAggragator : DefaultDeleteEventListener
	{
		/// <summary>
		/// The list order matters, because the first listener that returns a value decides the
		/// outcome.
		/// </summary>
		public IList<IEntityDeleteEventListener> EntityDeleteEventListeners
		{ get; set; }

		public DeleteEventListenerAggragator(IList<IEntityDeleteEventListener> entityDeleteEventListeners) : base()
		{
			EntityDeleteEventListeners = entityDeleteEventListeners;
		}

		protected override void DeleteEntity(IEventSource session, object entity, NHibernate.Engine.EntityEntry entityEntry, bool isCascadeDeleteEnabled, IEntityPersister persister, ISet<object> transientEntities)
		{
			// Starts as true, so the normal delete runs when the list is empty or every listener
			// returns null.
			var shouldDefaultDeletionContinue = true;

			foreach (var deleteEventListener in EntityDeleteEventListeners)
			{
				var result = deleteEventListener.Delete(session, entity, entityEntry, isCascadeDeleteEnabled, persister, transientEntities);

				if (result.HasValue == false)
				{
					continue;
				}

				// Later listeners are not asked. For example, a soft-delete answer of false stops
				// base.DeleteEntity, and the row stays.
				shouldDefaultDeletionContinue = result.Value;
				break;
			}

			if (shouldDefaultDeletionContinue)
			{
				base.DeleteEntity(session, entity, entityEntry, isCascadeDeleteEnabled, persister, transientEntities);
			}
		}
	}

	public class OrderLineDeleteEventListener : IEntityDeleteEventListener
	{
		public bool? Delete(IEventSource session, object entity, NHibernate.Engine.EntityEntry entityEntry, bool isCascadeDeleteEnabled, IEntityPersister persister, ISet<object> transientEntities)
		{
			var orderLine = entity as OrderLine;

			if (orderLine == null)
			{
				return null;
			}

			// Each pass removes the first discount from both sides of the link, until the order
			// line has none left.
			while (orderLine.Discounts.Count > 0)
			{
				var discount = orderLine.Discounts.First();
				orderLine.Discounts.Remove(discount);
				discount.OrderLines.Remove(orderLine);

				// If the last OrderLine is deleted from a discount then remove the Discount from the Discounts list.
				if (discount.OrderLines.Count == 0)
				{
					// A discount is dropped from the purchase order only when no order line refers
					// to it any more. With two lines sharing one discount, deleting the first line
					// keeps the discount; deleting the second drops it.
					orderLine.PurchaseOrder.Discounts.Remove(discount);
				}
			}

			// True lets the default delete remove the order line once its links are cleared.
			return true;
		}
	}

	public class ProductDeleteEventListener : IEntityDeleteEventListener
	{
		public bool? Delete(IEventSource session, object entity, NHibernate.Engine.EntityEntry entityEntry, bool isCascadeDeleteEnabled, IEntityPersister persister, ISet<object> transientEntities)
		{
			var product = entity as Product;

			if (product == null)
			{
				return null;
			}

			// A bulk HQL delete that runs at once against the database, removing every relation
			// where this product is the related one, before the product itself is deleted.
			session.CreateQuery("delete from ProductRelation where RelatedProductId = :productId")
				.SetParameter("productId", product.ProductId)
				.ExecuteUpdate();

			return true;
		}
	}

    public class SoftDeleteEventListener : IEntityDeleteEventListener
    {
        public bool? Delete(IEventSource session, object entity, NHibernate.Engine.EntityEntry entityEntry, bool isCascadeDeleteEnabled, IEntityPersister persister, ISet<object> transientEntities)
        {
            var softDeletableEntity = entity as ISoftDeletableEntity;
            if (softDeletableEntity == null)
            {
                return null;
            }

            // Do the "Soft" part of delete
            softDeletableEntity.Deleted = true;

            // False stops the default delete, so this path only sets the Deleted flag.
            return false;
        }
    }
}
