/*
 * Linear element type adding no members to the inherited product.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcLinearElement : IfcProduct
	{
	}
}
