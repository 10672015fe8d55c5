/*
 * Empty response type; updating a line item returns no data through it.
 */
namespace ZenvaLix.Pipelines.UpdateLineItem
{
    public class UpdateLineItemResponse
    {
    }
}
