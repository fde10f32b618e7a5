namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Time series data kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcTimeSeriesDataTypeEnum
    {
        CONTINUOUS, DISCRETE, DISCRETEBINARY, PIECEWISEBINARY, PIECEWISECONSTANT, PIECEWISECONTINUOUS, NOTDEFINED
    }
}
