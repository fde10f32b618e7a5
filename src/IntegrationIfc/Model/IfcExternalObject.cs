using System;
using System.Globalization;
using Ifc.Base.IfcClasses;
using Integration.Concepts;
using Integration.Concepts.ElementData;

namespace Integration.Ifc.Model
{
    /// <summary>
    /// An object of the connected IFC model (an element, a space, a type) as an external item. Its
    /// values are read by the key an attribute mapping names (see <see cref="IfcConfigKey"/>). The
    /// model is only read here: nothing is written back to it.
    /// </summary>
    public class IfcExternalObject : IExternalIfcItem
    {
        public IfcExternalObject(IfcObjectDefinition ifcObject)
        {
            IfcObject = ifcObject;
        }

        public IfcObjectDefinition IfcObject { get; }

        public string Id => (string)IfcObject.GlobalId;

        /// <summary>The object's name; its GlobalId when it has none.</summary>
        public string Label => (string)IfcObject.Name ?? Id;

        /// <summary>Every object of the model has its GlobalId.</summary>
        public bool IsKeyParamDefined => true;

        public bool IsEditable => false;

        public bool ElementHasParam(IExternalAttributeDefinition externalAttributeDefinition)
        {
            return ReadValue(externalAttributeDefinition) != null;
        }

        public ElementValue GetElementValue(IExternalAttributeDefinition fromDefinition)
        {
            var value = ReadValue(fromDefinition);
            return value == null ? ElementValue.Empty : new ElementValue(value);
        }

        /// <summary>
        /// The value in the requested unit; a number is rounded when a precision is given.
        /// </summary>
        public ElementValue GetElementValue(IExternalAttributeDefinition fromDefinition, IGetElementValueRequestType getValueAsRequestType)
        {
            var value = ReadValue(fromDefinition);
            if (value == null)
                return ElementValue.Empty;

            if (getValueAsRequestType.Precision.HasValue && (value is double || value is float || value is decimal || value is int || value is long))
                value = Math.Round(Convert.ToDecimal(value, CultureInfo.InvariantCulture), getValueAsRequestType.Precision.Value);

            return new ElementValue(value, getValueAsRequestType.RequestUnitType);
        }

        /// <summary>The model is read-only here: nothing is written.</summary>
        public bool CommitChanges(bool skipMissingAttributes = false, bool skipReadOnlyAttributes = false)
        {
            return false;
        }

        /// <summary>The model is read-only here: the value is not written and the error is told.</summary>
        public bool SetElementValue(ElementValue value, IExternalAttributeDefinition toDefinition, bool skipMissingParam = false, bool skipReadOnlyParam = false, Action<string> onError = null)
        {
            if (skipReadOnlyParam)
                return true;
            onError?.Invoke($"{Label}: {toDefinition.Label} cannot be written to the IFC model.");
            return false;
        }

        private object ReadValue(IExternalAttributeDefinition definition)
        {
            var value = IfcObject.GetValueFromKey(definition.StringId).Value;
            return value is IValueStruct valueStruct ? valueStruct.GetRawValue() : value;
        }
    }
}
