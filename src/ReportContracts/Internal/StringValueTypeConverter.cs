using System;
using System.ComponentModel;
using System.Globalization;

namespace Reports.Contracts.Internal
{
    /// <summary>
    /// Converts between a string and an IStringValueDto type through the type's (string)
    /// constructor, the same way StringValueSerializer reads them.
    /// </summary>
    public class StringValueTypeConverter : TypeConverter
    {
        private readonly Type type;

        public StringValueTypeConverter(Type type)
        {
            this.type = type;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text && type != null && typeof(IStringValueDto).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
            {
                return Activator.CreateInstance(type, text);
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is IStringValueDto dto)
            {
                return dto.Value;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
