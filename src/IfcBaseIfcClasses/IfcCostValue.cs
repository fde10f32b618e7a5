/*
 * Names cost values as a distinct kind of applied value, adding no fields or properties of its
 * own.
 */
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcCostValue : IfcAppliedValue
    {
        #region Fields
        #endregion

        #region Properties
        #endregion
    }
}
