namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>A boundary curve that defines the outer boundary of a surface.</para>
    /// </summary>
    public class IfcOuterBoundaryCurve : IfcBoundaryCurve
    {
    }
}
