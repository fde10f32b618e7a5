/*
 * Describes a spiral by a cosine term and a constant term, both length measures kept in the
 * Attributes table.
 */
using System;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcCosineSpiral : IfcSpiral
    {
        #region Fields
        #endregion

        #region Properties
        
        /// <summary>
        /// Each value passes through a nullable double on its way between the measure type and the
        /// table.
        /// </summary>
        public IfcLengthMeasure CosineTerm { get { return (IfcLengthMeasure)(Double?)Attributes["CosineTerm"]; } 
            set { SetAttribute("CosineTerm", (Double?)value); } }
        public IfcLengthMeasure ConstantTerm { get { return (IfcLengthMeasure)(Double?)Attributes["ConstantTerm"]; } 
            set { SetAttribute("ConstantTerm", (Double?)value); } }
        #endregion
    }
}
