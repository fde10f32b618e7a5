using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	An IfcToroidalSurface&amp;#160;defines a toroidal surface          (ring surface of revolution) with&amp;#160;the minor radius          being the radius of a circle that is rotated about an axis contained          in the plane of the circle.          NOTE&amp;#160;&amp;#160;IfcToroidalSurface is not yet used          within the IFC object model. Its prime justification for inclusion          is for rendering. It is also used in the 3D manufacturing domain.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctoroidalsurface.htm
    /// </summary>
     
	public class IfcToroidalSurface : IfcElementarySurface
    {		
		
		/// <summary>
		/// 	The major radius of the torus.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcPositiveLengthMeasure.
		///</value>
        public IfcPositiveLengthMeasure MajorRadius {
			// A missing radius stays null rather than zero; positivity is not checked here.
			get { 
					return (IfcPositiveLengthMeasure)(Nullable<double>)Attributes["MajorRadius"];
			}
			set { 
					this.SetAttribute("MajorRadius", (Nullable<double>)value);
			}
		}
		
		/// <summary>
		/// 	The minor radius of the torus.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcPositiveLengthMeasure.
		///</value>
        public IfcPositiveLengthMeasure MinorRadius {
			// The minor radius is stored separately from the major radius; their relative sizes
			// are not checked.
			get { 
					return (IfcPositiveLengthMeasure)(Nullable<double>)Attributes["MinorRadius"];
			}
			set { 
					this.SetAttribute("MinorRadius", (Nullable<double>)value);
			}
		}
		

    }
}
