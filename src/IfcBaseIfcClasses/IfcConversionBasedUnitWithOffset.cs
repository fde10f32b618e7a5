/*
 * Extends the conversion-based unit with a ConversionOffset real number kept in the Attributes
 * table, read and written as a nullable double.
 */
using System;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcConversionBasedUnitWithOffset : IfcConversionBasedUnit
    {
        #region Fields
        #endregion

        #region Properties
        
        public IfcReal ConversionOffset { get { return (IfcReal)(Double?)Attributes["ConversionOffset"]; } 
            set { SetAttribute("ConversionOffset", (Double?)value); } }
        #endregion
    }
}
