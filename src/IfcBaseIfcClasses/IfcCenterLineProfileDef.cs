namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// A profile definition defined by a open polyline that is offset by half the
    /// given thickness (e.g., for walls, etc.).
    /// </para>
    /// Remarks
    /// <list type="bullet">
    /// <item>
    /// Formal propositions: <para>
    /// WR1 : The start and end points of the CenterLine must have the same
    /// geometric dimension.
    /// </para>
    /// </item>
    /// </list>
    /// </summary>
    public class IfcCenterLineProfileDef : IfcArbitraryOpenProfileDef
    {
        /// <summary>
        /// <para>
        /// Width of the profile.
        /// </para>
        /// Remarks
        /// <list type="bullet">
        /// <item>
        /// Formal propositions: <para>
        /// WR31 : Thickness must not be used to define a closed profile.
        /// </para>
        /// </item>
        /// </list>
        /// </summary>
        public IfcPositiveLengthMeasure Thickness
        {
            // The stored value is read as a nullable double and then converted, so an unset
            // attribute goes through the conversion from null rather than failing at the cast to
            // double.
            get { return (IfcPositiveLengthMeasure)((double?)Attributes["Thickness"]); }
            // Stored as a nullable double so the attribute table keeps one numeric form for every
            // length measure.
            set { SetAttribute("Thickness", (double?)value); }
        }
    }

}
