namespace ZenvaLix.NHibernate.Impl.Services
{
    using System;
    using System.Linq;
    using NHibernate;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Marketing;
    using ZenvaLix.Infrastructure.Components.Windsor;
    using ZenvaLix.Infrastructure.Logging;

    /// <summary>
    /// Service that can be used to re-arrange sort-oder/priority in checkouts and basket line uses cases
    /// </summary>
    public class SortPriorityService : ISortPriorityService
    {
        /// <summary>
        /// The not implemented sortable message
        /// </summary>
        private const string NOT_IMPLEMENTED_SORTABLE = "The sortable entity type is currently not implemented: {0}";

        /// <summary>
        /// Campaign Repository get set
        /// </summary>
        [Mandatory]
        public IRepository<Campaign> CampaignRepository { get; set; }

        /// <summary>
        /// Campaign Item Repository get set
        /// </summary>
        [Mandatory]
        public IRepository<CampaignItem> CampaignItemRepository { get; set; }

        /// <summary>
        /// Session provider for transaction handling
        /// </summary>
        [Mandatory]
        public ISessionProvider SessionProvider { get; set; }

        /// <summary>
        /// The windsor controlled implementation of the ILoggingService
        /// </summary>
        [Mandatory]
        public ILoggingService LoggingService { get; set; }

        /// <summary>
        /// Change priority
        /// </summary>
        /// <param name="sortable">entity that want sorting</param>
        /// <param name="newPriority">new priority</param>
        public virtual void ChangePriority(ISortable sortable, int newPriority)
        {
            // get the sortable that wants change
            if (sortable == null)
            {
                // The text is passed as the parameter name, so it appears in the exception's
                // ParamName.
                throw new ArgumentNullException($"Entity of type {nameof(ISortable)} cannot be null.");
            }

            // Captured before any change, because it is the old position that decides the
            // direction and which range of neighbours is loaded.
            var oldPriority = sortable.SortOrder;

            ISortable[] sortablesToMove = new ISortable[] { };

            // don't allow zero or below
            newPriority = newPriority < 1 ? 1 : newPriority;

            int priorityMovingDirection;

            // if new priority is lower then old, we are moving up
            if (oldPriority > newPriority)
            {
                sortablesToMove = this.LoadSortablesForMoveUp(sortable, newPriority);
                // When moving up, the neighbours between the new and old position shift down the
                // list by one. For example, moving from 5 to 2 turns 2, 3 and 4 into 3, 4 and 5.
                priorityMovingDirection = 1;
            }
            else // moving down
            {
                // Equal old and new priorities also take this branch.
                sortablesToMove = this.LoadSortablesForMoveDown(sortable, newPriority);
                // When moving down, the neighbours shift up the list by one. For example, moving
                // from 2 to 5 turns 3, 4 and 5 into 2, 3 and 4.
                priorityMovingDirection = -1;
            }

            // move the sortables and save the new priority in one transaction
            using (var transaction = SessionProvider.GetSession().BeginTransaction())
                try
                {
                    // The loaded range includes the moved entity itself, so its SortOrder is
                    // shifted here and then overwritten on the next line.
                    this.SortByType(newPriority, priorityMovingDirection, sortablesToMove, sortable);

                    sortable.SortOrder = newPriority;
                    this.SaveSortable(sortable);

                    // All neighbour shifts and the moved entity are committed together, so a
                    // failure leaves no half-shifted order.
                    transaction.Commit();
                }
                catch (Exception exception)
                {
                    LoggingService.Error<SortPriorityService>(exception, $"Prioritization failed with message: {exception.Message}");
                    transaction.Rollback();
                    // The original exception is rethrown after rollback, so callers still see the
                    // cause.
                    throw;
                }
        }

        /// <summary>
        /// Sorts the sortables by its type (as of writing Campaign and CampaignItem
        /// </summary>
        /// <param name="newPriority">The new priority.</param>
        /// <param name="priorityMovingDirection">The priority moving direction.</param>
        /// <param name="sortables">The sortables.</param>
        /// <param name="typeOfSortable">Checking against type type</param>
        /// <exception cref="System.NotImplementedException">The sortable entity type is currently not implemented: {0}</exception>
        private void SortByType(int newPriority, int priorityMovingDirection, ISortable[] sortables, ISortable typeOfSortable)
        {
            // Both known types use the same shifting logic. The switch only rejects any other type
            // before anything is changed.
            switch (typeOfSortable)
            {
                case Campaign campaign:
                    this.SetPriorityValues(newPriority, priorityMovingDirection, sortables);
                    break;
                case CampaignItem campaignItem:
                    this.SetPriorityValues(newPriority, priorityMovingDirection, sortables);
                    break;
                default:
                    throw new NotImplementedException(string.Format(NOT_IMPLEMENTED_SORTABLE, typeOfSortable?.GetType().FullName));
            }
        }

        /// <summary>
        /// Sets the priority values.
        /// </summary>
        /// <param name="newPriority">The new priority.</param>
        /// <param name="priorityMovingDirection">The priority moving direction.</param>
        /// <param name="sortables">The sortables.</param>
        private void SetPriorityValues(int newPriority, int priorityMovingDirection, ISortable[] sortables)
        {
            foreach (var sortableToMove in sortables)
            {
                // it's an exception when the new priority is 1 - the ones moved up should start on 2 instead
                if (newPriority == 1 && sortableToMove.SortOrder == 1)
                {
                    // A neighbour at 1 goes to 2 whichever direction is being moved.
                    sortableToMove.SortOrder = 2;
                }
                else
                {
                    sortableToMove.SortOrder = priorityMovingDirection + sortableToMove.SortOrder;
                }

                this.SaveSortable(sortableToMove);
            }
        }

        /// <summary>
        /// Saves the sortable by type
        /// </summary>
        /// <param name="sortable">sortable to save</param>
        /// <exception cref="System.NotImplementedException">The sortable entity type is currently not implemented: {0}</exception>
        private void SaveSortable(ISortable sortable)
        {
            switch (sortable)
            {
                case Campaign campaign:
                    campaign.Save();
                    break;
                case CampaignItem campaignItem:
                    campaignItem.Save();
                    break;
                default:
                    throw new NotImplementedException(string.Format(NOT_IMPLEMENTED_SORTABLE, sortable?.GetType().FullName));
            }
        }

        /// <summary>
        /// Loads the sortables for move up.
        /// </summary>
        /// <exception cref="System.NotImplementedException">The sortable entity type is currently not implemented: {0}</exception>
        private ISortable[] LoadSortablesForMoveUp(ISortable sortable, int newPriority)
        {
            ISortable[] sortablesToMove;

            switch (sortable)
            {
                case Campaign campaign:
                    // The range includes both ends, and campaigns with no priority or that are
                    // deleted are excluded.
                    sortablesToMove = CampaignRepository.Select(c => c.Priority >= newPriority
                        && c.Priority <= sortable.SortOrder && c.Priority != null && !c.Deleted)
                        .OrderBy(c => c.Priority)
                        .ToArray();
                    break;
                case CampaignItem campaignItem:
                    // This range is limited to items of the same campaign. It has no ordering,
                    // unlike the other three queries.
                    sortablesToMove = CampaignItemRepository.Select(c => c.Priority >= newPriority
                            && c.Priority <= sortable.SortOrder && c.Priority != null && !c.Deleted)
                        .Where(c => c.Campaign.CampaignId == campaignItem.Campaign.Id)
                        .ToArray();
                    break;
                default:
                    throw new NotImplementedException(string.Format(NOT_IMPLEMENTED_SORTABLE, sortable?.GetType().FullName));
            }

            return sortablesToMove;
        }

        /// <summary>
        /// Loads the sortables for move down.
        /// </summary>
        /// <exception cref="System.NotImplementedException">The sortable entity type is currently not implemented: {0}</exception>
        private ISortable[] LoadSortablesForMoveDown(ISortable sortable, int newPriority)
        {
            ISortable[] sortablesToMove;

            switch (sortable)
            {
                case Campaign campaign:
                    // A priority of 0 is excluded only on the move-down path.
                    sortablesToMove = CampaignRepository.Select(c => c.Priority <= newPriority && c.Priority >= sortable.SortOrder
                        && c.Priority != null && c.Priority != 0 && !c.Deleted)
                        .OrderBy(c => c.Priority).ToArray();
                    break;
                case CampaignItem campaignItem:
                    sortablesToMove = CampaignItemRepository.Select(c => c.Priority <= newPriority && c.Priority >= sortable.SortOrder
                        && c.Priority != null && c.Priority != 0 && !c.Deleted)
                        .Where(c => c.Campaign.CampaignId == campaignItem.Campaign.Id)
                        .OrderBy(c => c.Priority).ToArray();
                    break;
                default:
                    throw new NotImplementedException(string.Format(NOT_IMPLEMENTED_SORTABLE, sortable?.GetType().FullName));
            }

            return sortablesToMove;
        }
    }
}
