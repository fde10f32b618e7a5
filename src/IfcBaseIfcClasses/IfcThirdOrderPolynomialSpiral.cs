using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	A spiral with polynomial variation of curvature defined by a third order polynomial        of the form:          x(l)= ConstantTerm + LinearTerm * l + QuadraticTerm * l&amp;#178; + CubicTerm *l&amp;#179;.      The terms are interpreted in the corresponding curve (spiral) units given        within the spiral functions. The terms may be expressed in the linear measures        and the curvature (change) in 1/plane angle measure. The curvature at a given length within the spiral (CurveLength) will be given as:      k(ActualLength)= FunctionValue(CurveStart-ActualLength)+(ActualValue-StartValue)       where the function values (at given lengths) are provided by the function formula.         For examples see   User Guide of IfcCurve.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcthirdorderpolynomialspiral.htm
    /// </summary>
     
	public class IfcThirdOrderPolynomialSpiral : IfcSpiral
    {		
		/// <summary>
		/// 	The cubic term of the spiral.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcLengthMeasure.
		///</value>
        public IfcLengthMeasure CubicTerm {
			// A missing term stays null through Nullable<double>, not zero, so callers must tell
			// an unset term from a zero coefficient.
			get { 
					return (IfcLengthMeasure)(Nullable<double>)Attributes["CubicTerm"];
			}
			set { 
					this.SetAttribute("CubicTerm", (Nullable<double>)value);
			}
		}
		
		/// <summary>
		/// 	The quadratic term of the spiral.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcLengthMeasure.
		///</value>
        public IfcLengthMeasure QuadraticTerm {
			// Each term is stored separately; setting one never changes the others.
			get { 
					return (IfcLengthMeasure)(Nullable<double>)Attributes["QuadraticTerm"];
			}
			set { 
					this.SetAttribute("QuadraticTerm", (Nullable<double>)value);
			}
		}
		
		/// <summary>
		/// 	The linear term of the spiral.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcLengthMeasure.
		///</value>
        public IfcLengthMeasure LinearTerm {
			get { 
					return (IfcLengthMeasure)(Nullable<double>)Attributes["LinearTerm"];
			}
			set { 
					this.SetAttribute("LinearTerm", (Nullable<double>)value);
			}
		}
		
		/// <summary>
		/// 	The constant term of the spiral.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcLengthMeasure.
		///</value>
        public IfcLengthMeasure ConstantTerm {
			// With only ConstantTerm = 2 set, x(l) gives 2 for every l only if callers read the
			// null terms as 0.
			get { 
					return (IfcLengthMeasure)(Nullable<double>)Attributes["ConstantTerm"];
			}
			set { 
					this.SetAttribute("ConstantTerm", (Nullable<double>)value);
			}
		}
		

    }
}
