/*
 * Connection contract whose single method takes a container binding so the connection can set
 * itself up.
 */
using Infrastructure.Framework.Execution;

namespace Infrastructure.Framework.Entities
{
    public interface IEntityContextConnection
    {
        void Initialize(IContainerBinding container);
    }
}
