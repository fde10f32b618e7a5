/*
 * Marks configuration that exposes a settable entity context configuration for its storage.
 */
namespace Infrastructure.Framework.Configuration
{
    public interface IHaveStorage
    {
        IEntityContextConfiguration EntityContextConfiguration { get; set; }
    }
}
