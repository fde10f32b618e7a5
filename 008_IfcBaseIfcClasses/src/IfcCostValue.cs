using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 
using ifc_step;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Adds no attributes of its own; everything comes from the applied value base.
    /// </summary>
    public class IfcCostValue : IfcAppliedValue
    {
        #region Fields
        #endregion

        #region Properties
        #endregion
    }
}
