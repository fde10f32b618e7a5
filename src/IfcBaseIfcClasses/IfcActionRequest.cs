/*
 * Exposes three action-request attributes, each read from and written to the shared Attributes
 * store by key. The predefined type is decoded either from a stored name string or from a stored
 * enum value.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    public class IfcActionRequest : IfcControl
    {
        public System.Nullable<IfcActionRequestTypeEnum> PredefinedType
        {
            get
            {
                object obj = Attributes["PredefinedType"];
                // A name that isn't a declared member reads as null. Enum.IsDefined on a string is
                // case-sensitive and checks names only, so a lower-case spelling or a numeric
                // string like "1" fails this test.
                if (obj is string && !String.IsNullOrEmpty((string)obj) && Enum.IsDefined(typeof(IfcActionRequestTypeEnum), obj))
                    return ((IfcActionRequestTypeEnum)(Enum.Parse(typeof(IfcActionRequestTypeEnum), (string)obj)));
                else if (obj is IfcActionRequestTypeEnum)
                    return ((IfcActionRequestTypeEnum)(obj));
                else
                    return null;
            }
            set
            {
                SetAttribute("PredefinedType", value);
            }
        }

        public IfcLabel Status
        {
            get
            {
                return ((IfcLabel)(string)Attributes["Status"]);
            }
            set
            {
                SetAttribute("Status", (string)value);
            }
        }

        public IfcText LongDescription
        {
            get
            {
                return ((IfcText)(string)Attributes["LongDescription"]);
            }
            set
            {
                SetAttribute("LongDescription", (string)value);
            }
        }

    }
}
