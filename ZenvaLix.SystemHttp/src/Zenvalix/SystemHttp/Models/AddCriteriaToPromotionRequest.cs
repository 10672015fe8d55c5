namespace ZenvaLix.SystemHttp.Models
{
    /// <summary>
    /// Request body of adding a criterion (target) of the named component type to a promotion; NodeType is the component's name in the container.
    /// </summary>
    public class AddCriteriaToPromotionRequest
    {
        public string NodeType { get; set; }
    }
}
