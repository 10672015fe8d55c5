/*
 * Exposes a settable DataSource object and a New method that returns an object.
 */
namespace ZenvaLix.Presentation.Web
{
    public interface IConfigurable
    {
        object DataSource { get; set; }
        object New();
    }
}
