/*
 * Exposes a storey's elevation, converting between the length measure type and the nullable double
 * stored under the Elevation attribute.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcBuildingStorey : IfcSpatialStructureElement
    {
        #region Fields"
        #endregion

        public IfcLengthMeasure Elevation
        {
            get { return (IfcLengthMeasure)(double?)Attributes["Elevation"]; }
            set { this.SetAttribute("Elevation", (double?)value); }
        }

        #region Inverse References"
        #endregion

        #region Loading Data"

        #endregion
    }
}
