/*
 * Base for predicate objects that test a subject of type T through IsSatisfiedBy.
 */
namespace ZenvaLix
{
	public abstract class Specification<T>
	{
		public abstract bool IsSatisfiedBy(T subject);
	}
}
