/*
 * A country as returned to callers, with its Id held as a string.
 */
namespace ZenvaLix.Headless.Domain
{
    public class CountryOutput
    {
        public string CultureCode { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
