/*
 * Describes a Z-shaped profile by its depth, flange width, web and flange thicknesses and two
 * radii, on top of IfcParameterizedProfileDef. Each property stores a nullable double in the
 * Attributes map and converts it to and from its measure wrapper on each access. The four main
 * dimensions use IfcPositiveLengthMeasure, while the fillet and edge radii use
 * IfcNonNegativeLengthMeasure.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcZShapeProfileDef : IfcParameterizedProfileDef 
    {

      public IfcPositiveLengthMeasure Depth
      {
         // Unboxing to double? needs a boxed double or null; a boxed int or float stored here
         // throws InvalidCastException.
         get { return (IfcPositiveLengthMeasure)(double?)Attributes["Depth"]; } 
         // The wrapper is converted to double? before storing, keeping the attribute in the form
         // the getter unboxes.
         set {  this.SetAttribute<double?>("Depth",(double?)value); } 
      }
      public IfcPositiveLengthMeasure FlangeWidth
      {
         get { return (IfcPositiveLengthMeasure)(double?)Attributes["FlangeWidth"]; } 
         set {  this.SetAttribute<double?>("FlangeWidth",(double?)value); } 
      }
      public IfcPositiveLengthMeasure WebThickness
      {
         get { return (IfcPositiveLengthMeasure)(double?)Attributes["WebThickness"]; } 
         set {  this.SetAttribute<double?>("WebThickness",(double?)value); } 
      }
      public IfcPositiveLengthMeasure FlangeThickness
      {
         get { return (IfcPositiveLengthMeasure)(double?)Attributes["FlangeThickness"]; } 
         set {  this.SetAttribute<double?>("FlangeThickness",(double?)value); } 
      }
      public IfcNonNegativeLengthMeasure FilletRadius
      {
         get { return (IfcNonNegativeLengthMeasure)(double?)Attributes["FilletRadius"]; } 
         set {  this.SetAttribute<double?>("FilletRadius",(double?)value); } 
      }
      public IfcNonNegativeLengthMeasure EdgeRadius
      {
         get { return (IfcNonNegativeLengthMeasure)(double?)Attributes["EdgeRadius"]; } 
         set {  this.SetAttribute<double?>("EdgeRadius",(double?)value); } 
      }

    }
}
