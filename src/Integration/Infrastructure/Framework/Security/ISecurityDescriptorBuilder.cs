/*
 * Exposes a security descriptor through a read-only property.
 */
namespace Infrastructure.Framework.Security
{
    public interface ISecurityDescriptorBuilder
    {
        ISecurityDescriptor Descriptor { get; }
    }
}
