using Infrastructure;
using Infrastructure.Units;

namespace Integration.Concepts.ElementData
{
    /// <summary>
    /// The type, unit and precision a value is to be read in.
    /// </summary>
    public interface IGetElementValueRequestType
    {
        AttributeDataType RequestDataType { get; }

        UnitTypes RequestUnitType { get; }

        /// <summary>
        /// Decimals to round to; null for no rounding.
        /// </summary>
        int? Precision { get; }
    }
}
