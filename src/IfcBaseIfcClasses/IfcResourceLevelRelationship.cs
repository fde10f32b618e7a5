using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
	/// Object accumulating multi instance relationships that are needed to define constraints or approval of IfcResource
	/// </summary>
    public abstract class IfcResourceLevelRelationship : Instance
    {
        /// <summary>
        /// A missing name is read from a null string and converted to IfcLabel.
        /// </summary>
        public IfcLabel Name
        {
            get { return (IfcLabel)(string)Attributes["Name"]; }
            set { SetAttribute<string>("Name", value); }
        }
        public IfcText Description
        {
            get { return (IfcText)(string)Attributes["Description"]; }
            set { SetAttribute<string>("Description", value); }
        }
    }
}
