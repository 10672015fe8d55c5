namespace ZenvaLix.Marketing
{
    using ZenvaLix.EntitiesV2;

    /// <summary>
    /// Moves a sortable entity (a campaign or a campaign item) to a new priority and shifts its
    /// neighbours.
    /// </summary>
    public interface ISortPriorityService
    {
        void ChangePriority(ISortable sortable, int newPriority);
    }
}
