/*
 * Exposes a single point load as three force components and three moment components. Each one is
 * kept in the shared Attributes table as a nullable double, under the property's own name. Every
 * getter reads that entry and converts it through double? to the measure type. Every setter
 * converts the measure back to double? before calling SetAttribute, so this class only ever passes
 * plain numbers to the table.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    /*
        IfcStructuralLoadSingleForce exposes the following attributes:
        ForceX				- 	System.Nullable<IfcForceMeasure>
        ForceY				- 	System.Nullable<IfcForceMeasure>
        ForceZ				- 	System.Nullable<IfcForceMeasure>
        MomentX				- 	System.Nullable<IfcTorqueMeasure>
        MomentY				- 	System.Nullable<IfcTorqueMeasure>
        MomentZ				- 	System.Nullable<IfcTorqueMeasure>
    */
    public partial class IfcStructuralLoadSingleForce: IfcStructuralLoadStatic
    {
        /// <summary>
        /// The key string must match the property name exactly. The other five components follow
        /// the same pattern, each with its own key.
        /// </summary>
        public IfcForceMeasure ForceX
        {
            get { return (IfcForceMeasure)(double?)Attributes["ForceX"];  }
            set { SetAttribute("ForceX", (double?)value );	}
        }
        public IfcForceMeasure ForceY
        {
            get { return (IfcForceMeasure)(double?)Attributes["ForceY"];  }
            set { SetAttribute("ForceY", (double?)value );	}
        }
        public IfcForceMeasure ForceZ
        {
            get { return (IfcForceMeasure)(double?)Attributes["ForceZ"];  }
            set { SetAttribute("ForceZ", (double?)value );	}
        }
        public IfcTorqueMeasure MomentX
        {
            get { return (IfcTorqueMeasure)(double?)Attributes["MomentX"];  }
            set { SetAttribute("MomentX", (double?)value );	}
        }
        public IfcTorqueMeasure MomentY
        {
            get { return (IfcTorqueMeasure)(double?)Attributes["MomentY"];  }
            set { SetAttribute("MomentY", (double?)value );	}
        }
        public IfcTorqueMeasure MomentZ
        {
            get { return (IfcTorqueMeasure)(double?)Attributes["MomentZ"];  }
            set { SetAttribute("MomentZ", (double?)value );	}
        }
    }
}
