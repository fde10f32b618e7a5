namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// A IfcRelConnects is a generalization of the relationship concept for all classes deriving their geometric shape by connecting their geometric representation to other classes. The connectivity relationship is taken as a generalization, since the relationship may be expressed with differnet entity classes, whereas all of them fulfill the requirements relating to a space.
	/// </summary>
	public abstract class IfcRelConnects : IfcRelationship
	{
	}

}
