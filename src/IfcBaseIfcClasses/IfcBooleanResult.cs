/*
 * Represents a Boolean combination of two operands. The Operator is stored by name in Attributes,
 * and the two operands are held as instance references. LoadValues wraps each operand's row id in
 * an Unknown without resolving it. After EnsureLoaded, the operand getters pass the stored
 * reference to the untyped ObjectStore.Get and cast the result to IfcBooleanOperand.
 */
using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcBooleanResult : IfcGeometricRepresentationItem, IfcCsgSelect, IfcBooleanOperand 
    {
        private IInstance refFirstOperand;
        private IInstance refSecondOperand;

        public IfcBooleanOperator Operator
        {
            get
            {
                object val = Attributes["Operator"];
                if (val is string && !String.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcBooleanOperator), val))
                    return (IfcBooleanOperator)Enum.Parse(typeof(IfcBooleanOperator), (string)val);
                if (val is IfcBooleanOperator)
                    return (IfcBooleanOperator)val;
                // Missing or unrecognised values read as DIFFERENCE.
                return IfcBooleanOperator.DIFFERENCE;
            }
            set
            {
                SetAttribute("Operator", value);
            }
        }

        public IfcBooleanOperand FirstOperand
        {
            get
            {
                EnsureLoaded();
                if (refFirstOperand == null)
                    return null;
                // The cast throws InvalidCastException if the resolved object does not implement
                // IfcBooleanOperand.
                return (IfcBooleanOperand)ObjectStore.Get(refFirstOperand);
            }
            set
            {
                // The explicit cast to Instance throws for an operand of another type before
                // either the store or the cache is changed; null passes through.
                ObjectStore.SetInstanceAttribute(this, "FirstOperand", (Instance)value);
                refFirstOperand = value;
            }
        }

        public IfcBooleanOperand SecondOperand
        {
            get
            {
                EnsureLoaded();
                if (refSecondOperand == null)
                    return null;
                return (IfcBooleanOperand)ObjectStore.Get(refSecondOperand);
            }
            set
            {
                ObjectStore.SetInstanceAttribute(this, "SecondOperand", (Instance)value);
                refSecondOperand = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            
            var colExists = row.Table.Columns;
            {
                long? val = null;
                if (colExists.Contains("FirstOperand"))
                    val = row.Field<long?>("FirstOperand");
                // Unlike the typed references elsewhere, no ObjectStore lookup happens at load
                // time; only the id is kept.
                if (val != null)
                    refFirstOperand = new Unknown((long)val);
            }
            {
                long? val = null;
                if (colExists.Contains("SecondOperand"))
                    val = row.Field<long?>("SecondOperand");
                if (val != null)
                    refSecondOperand = new Unknown((long)val);
            }
        }
    }
}
