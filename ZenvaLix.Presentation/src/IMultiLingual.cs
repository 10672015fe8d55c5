/*
 * Declares a settable culture code string for objects that carry a culture.
 */
namespace ZenvaLix.Presentation
{
	public interface IMultiLingual
	{
		string CultureCode { get; set; }
	}
}
