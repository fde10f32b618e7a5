/*
 * Holds an operator list, a value field type and a default coalesce value behind read-only
 * properties. The constructor assigns nothing, so the array stays null, the type keeps its default
 * and the coalesce value stays empty unless a subclass sets the protected fields.
 */
using VO;
using System.Windows;
using Library_XSharp;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    public class OperatorClass
    {
        #region Members

        protected __Array aOperators;
        protected ValueFieldType nValueFieldType;
        protected string cDefaultCoalesceVal = "";
        #endregion

        public OperatorClass(params __Usual[] p) { }

        public virtual string DefaultCoalesceVal
        {
            get
            {
                return this.cDefaultCoalesceVal;
            }
        }

        public virtual __Array Operators
        {
            get
            {
                return this.aOperators;
            }
        }

        public virtual ValueFieldType ValueFieldType
        {
            get
            {
                return this.nValueFieldType;
            }
        }
    }
}
