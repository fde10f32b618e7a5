using System;
using Infrastructure.Units;

namespace Infrastructure
{
    /// <summary>
    /// How an attribute's value is stored in its database column.
    /// </summary>
    public enum AttributeStorageType
    {
        String,
        STRING = String,
        Varchar = String,
        Int,
        Long,
        Decimal,
        Double,
        Bool,
        DateTime,
        Binary,
        VarcharArray,
        IntArray,
    }

    /// <summary>
    /// What an attribute's value means. Some kinds are known under two names
    /// (<see cref="TEXT"/> and <see cref="Text"/>, <see cref="DATETIME"/> and <see cref="DateTime"/>).
    /// </summary>
    public enum AttributeDataType
    {
        Text,
        TEXT = Text,
        String,
        Int,
        UInt,
        Id,
        ForeignKey,
        ForeignKeyId,
        NUMBER,
        BIG_NUMBER,
        CAT_INT64,
        Double,
        Decimal,
        Length,
        Area,
        FILE_SIZE,
        DateTime,
        DATETIME = DateTime,
        Created,
        Bool,
        StringArray,
    }

    /// <summary>
    /// Whether an attribute is offered to the user.
    /// </summary>
    public enum AttributeTypeVisibility
    {
        Visible,
        Hidden,
    }

    /// <summary>
    /// The type of an attribute: storage, meaning, unit, visibility and decimal precision.
    /// Immutable; <see cref="Mutate"/> gives a changed copy.
    /// </summary>
    public sealed class AttributeType : IEquatable<AttributeType>
    {
        public const int DefaultDecimalPrecision = 2;

        public AttributeType(AttributeDataType dataType)
            : this(DefaultStorageFor(dataType), dataType)
        {
        }

        public AttributeType(AttributeStorageType storageType)
            : this(storageType, DefaultDataTypeFor(storageType))
        {
        }

        public AttributeType(AttributeStorageType storageType, AttributeDataType dataType)
            : this(storageType, dataType, UnitTypes.None, AttributeTypeVisibility.Visible, DefaultDecimalPrecision)
        {
        }

        /// <summary>
        /// The type of a value asked for in a unit, with the decimals to round to (none given: the
        /// default precision).
        /// </summary>
        public AttributeType(AttributeDataType dataType, UnitTypes unitType, int? decimalPrecision)
            : this(DefaultStorageFor(dataType), dataType, unitType, AttributeTypeVisibility.Visible, decimalPrecision ?? DefaultDecimalPrecision)
        {
        }

        private AttributeType(AttributeStorageType storageType, AttributeDataType dataType, UnitTypes unitType, AttributeTypeVisibility visibility, int decimalPrecision)
        {
            StorageType = storageType;
            DataType = dataType;
            UnitType = unitType;
            Visibility = visibility;
            DecimalPrecision = decimalPrecision;
        }

        public AttributeStorageType StorageType { get; }

        public AttributeDataType DataType { get; }

        public UnitTypes UnitType { get; }

        public AttributeTypeVisibility Visibility { get; }

        public int DecimalPrecision { get; }

        public bool IsArray => StorageType == AttributeStorageType.VarcharArray || StorageType == AttributeStorageType.IntArray || DataType == AttributeDataType.StringArray;

        /// <summary>
        /// A copy with the given parts changed; parts left null keep their value.
        /// </summary>
        public AttributeType Mutate(
            AttributeTypeVisibility? visibility = null,
            int? decimalPrecision = null,
            UnitTypes? unitType = null,
            AttributeDataType? dataType = null,
            AttributeStorageType? storageType = null)
        {
            return new AttributeType(
                storageType ?? StorageType,
                dataType ?? DataType,
                unitType ?? UnitType,
                visibility ?? Visibility,
                decimalPrecision ?? DecimalPrecision);
        }

        /// <summary>
        /// The attribute type for a property of the given .NET type (a nullable type counts as
        /// its underlying type).
        /// </summary>
        public static AttributeType CreateFromSystemType<T>() => CreateFromSystemType(typeof(T));

        public static AttributeType CreateFromSystemType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;

            if (type == typeof(string) || type == typeof(char))
                return new AttributeType(AttributeDataType.Text);
            if (type == typeof(bool))
                return new AttributeType(AttributeDataType.Bool);
            if (type.IsEnum || type == typeof(int) || type == typeof(short) || type == typeof(byte))
                return new AttributeType(AttributeStorageType.Int, AttributeDataType.Int);
            if (type == typeof(uint) || type == typeof(ushort))
                return new AttributeType(AttributeStorageType.Long, AttributeDataType.UInt);
            if (type == typeof(long) || type == typeof(ulong))
                return new AttributeType(AttributeStorageType.Long, AttributeDataType.CAT_INT64);
            if (type == typeof(double) || type == typeof(float))
                return new AttributeType(AttributeDataType.Double);
            if (type == typeof(decimal))
                return new AttributeType(AttributeDataType.Decimal);
            if (type == typeof(DateTime) || type == typeof(DateTimeOffset))
                return new AttributeType(AttributeDataType.DateTime);
            if (type == typeof(byte[]))
                return new AttributeType(AttributeStorageType.Binary, AttributeDataType.Text);
            if (type == typeof(string[]))
                return new AttributeType(AttributeStorageType.VarcharArray, AttributeDataType.StringArray);
            if (type == typeof(int[]))
                return new AttributeType(AttributeStorageType.IntArray, AttributeDataType.Int);

            // A related item or any other class is referred to by its key.
            return new AttributeType(AttributeStorageType.Int, AttributeDataType.ForeignKeyId);
        }

        /// <summary>
        /// The SQL literal that counts as "no value" for this type: the empty string for text
        /// columns, NULL otherwise.
        /// </summary>
        public string GetSqlEmptyValue()
        {
            return StorageType == AttributeStorageType.String ? "''" : "NULL";
        }

        /// <summary>
        /// The value converted to the .NET type this attribute is stored as (null stays null).
        /// </summary>
        public object CoerceType(object value)
        {
            return DataConverter.ChangeType(value, StorageSystemType());
        }

        /// <summary>
        /// As <see cref="CoerceType"/>, a number then rounded to <see cref="DecimalPrecision"/> decimals.
        /// </summary>
        public object CoerceTypeWithRounding(object value)
        {
            var coerced = CoerceType(value);
            switch (coerced)
            {
                case double number:
                    return Math.Round(number, DecimalPrecision, MidpointRounding.AwayFromZero);
                case decimal number:
                    return Math.Round(number, DecimalPrecision, MidpointRounding.AwayFromZero);
                default:
                    return coerced;
            }
        }

        private Type StorageSystemType()
        {
            switch (StorageType)
            {
                case AttributeStorageType.Int:
                    return typeof(int);
                case AttributeStorageType.Long:
                    return typeof(long);
                case AttributeStorageType.Decimal:
                    return typeof(decimal);
                case AttributeStorageType.Double:
                    return typeof(double);
                case AttributeStorageType.Bool:
                    return typeof(bool);
                case AttributeStorageType.DateTime:
                    return typeof(DateTime);
                case AttributeStorageType.Binary:
                    return typeof(byte[]);
                case AttributeStorageType.VarcharArray:
                    return typeof(string[]);
                case AttributeStorageType.IntArray:
                    return typeof(int[]);
                default:
                    return typeof(string);
            }
        }

        public bool Equals(AttributeType other)
        {
            return other != null
                   && StorageType == other.StorageType
                   && DataType == other.DataType
                   && UnitType == other.UnitType
                   && Visibility == other.Visibility
                   && DecimalPrecision == other.DecimalPrecision;
        }

        public override bool Equals(object obj) => Equals(obj as AttributeType);

        public override int GetHashCode() => HashCode.Combine(StorageType, DataType, UnitType, Visibility, DecimalPrecision);

        public override string ToString() => $"{DataType} ({StorageType})";

        private static AttributeStorageType DefaultStorageFor(AttributeDataType dataType)
        {
            switch (dataType)
            {
                case AttributeDataType.Text:
                case AttributeDataType.String:
                    return AttributeStorageType.String;
                case AttributeDataType.Int:
                case AttributeDataType.Id:
                case AttributeDataType.ForeignKey:
                case AttributeDataType.ForeignKeyId:
                    return AttributeStorageType.Int;
                case AttributeDataType.UInt:
                case AttributeDataType.CAT_INT64:
                case AttributeDataType.BIG_NUMBER:
                case AttributeDataType.FILE_SIZE:
                    return AttributeStorageType.Long;
                case AttributeDataType.Decimal:
                    return AttributeStorageType.Decimal;
                case AttributeDataType.NUMBER:
                case AttributeDataType.Double:
                case AttributeDataType.Length:
                case AttributeDataType.Area:
                    return AttributeStorageType.Double;
                case AttributeDataType.DateTime:
                case AttributeDataType.Created:
                    return AttributeStorageType.DateTime;
                case AttributeDataType.Bool:
                    return AttributeStorageType.Bool;
                case AttributeDataType.StringArray:
                    return AttributeStorageType.VarcharArray;
                default:
                    return AttributeStorageType.String;
            }
        }

        private static AttributeDataType DefaultDataTypeFor(AttributeStorageType storageType)
        {
            switch (storageType)
            {
                case AttributeStorageType.Int:
                    return AttributeDataType.Int;
                case AttributeStorageType.Long:
                    return AttributeDataType.CAT_INT64;
                case AttributeStorageType.Decimal:
                    return AttributeDataType.Decimal;
                case AttributeStorageType.Double:
                    return AttributeDataType.Double;
                case AttributeStorageType.Bool:
                    return AttributeDataType.Bool;
                case AttributeStorageType.DateTime:
                    return AttributeDataType.DateTime;
                case AttributeStorageType.VarcharArray:
                    return AttributeDataType.StringArray;
                default:
                    return AttributeDataType.Text;
            }
        }
    }
}
