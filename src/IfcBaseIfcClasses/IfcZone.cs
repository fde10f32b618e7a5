/*
 * Adds a LongName label, stored as a string attribute, to IfcSystem.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcZone : IfcSystem 
    {

      public IfcLabel LongName
      {
         get { return (IfcLabel)(string)Attributes["LongName"]; } 
         set {  this.SetAttribute<string>("LongName",(string)value); } 
      }

    }
}
