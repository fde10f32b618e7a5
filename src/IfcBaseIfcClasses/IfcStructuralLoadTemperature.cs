/*
 * Holds three temperature-difference values for a static load, each stored in Attributes as a
 * nullable double keyed by its property name.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    /*
        IfcStructuralLoadTemperature exposes the following attributes:
        DeltaTConstant		- 	System.Nullable<IfcThermodynamicTemperatureMeasure>
        DeltaTY				- 	System.Nullable<IfcThermodynamicTemperatureMeasure>
        DeltaTZ				- 	System.Nullable<IfcThermodynamicTemperatureMeasure>
    */
    public partial class IfcStructuralLoadTemperature: IfcStructuralLoadStatic
    {
        public IfcThermodynamicTemperatureMeasure DeltaTConstant
        {
            // Reads convert through double? to the measure type, and writes convert back to
            // double?, so the table holds a number rather than the measure object. DeltaTY and
            // DeltaTZ repeat this with their own keys.
            get { return (IfcThermodynamicTemperatureMeasure)(double?)Attributes["DeltaTConstant"];  }
            set { SetAttribute("DeltaTConstant", (double?)value );	}
        }
        public IfcThermodynamicTemperatureMeasure DeltaTY
        {
            get { return (IfcThermodynamicTemperatureMeasure)(double?)Attributes["DeltaTY"];  }
            set { SetAttribute("DeltaTY", (double?)value );	}
        }
        public IfcThermodynamicTemperatureMeasure DeltaTZ
        {
            get { return (IfcThermodynamicTemperatureMeasure)(double?)Attributes["DeltaTZ"];  }
            set { SetAttribute("DeltaTZ", (double?)value );	}
        }
    }
}
