/*
 * Turns a nullable int into its string, or null without value.
 */
namespace ZenvaLix.Extensions
{
	public static class IntegerExtensions
	{
		public static string GetValueOrNull(this int? value)
		{
			if (!value.HasValue)
				return null;
			return value.ToString();
		}

	}
}
