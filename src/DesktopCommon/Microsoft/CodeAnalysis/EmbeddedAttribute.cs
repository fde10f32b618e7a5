/*
 * Empty marker attribute with no members, fields or usage restrictions.
 */
namespace Microsoft.CodeAnalysis
{
	internal sealed class EmbeddedAttribute : global::System.Attribute
	{
	}
}
