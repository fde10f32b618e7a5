/*
 * Gives every colour specification subtype an optional Name label, read and written as a string in
 * the inherited attribute table.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public abstract class IfcColourSpecification : IfcPresentationItem, IfcColour, ISelectClass, IInstance
    {
        /// <value>Attribute Type: IfcLabel OPTIONAL</value>
        public IfcLabel Name
        {
            get { return (IfcLabel)((string)Attributes["Name"]); }
            set { SetAttribute("Name", (string)value); }
        }

    }

}
