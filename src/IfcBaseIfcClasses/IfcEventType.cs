namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;

    /// <summary>
    /// Entity IfcEventType
    /// </summary>
    /// <remarks>
    ///  Definition from IAI: 
    /// 
    /// The type of an event is pre-defined and fixed for a specific process type like for an arrival event coming with a delivery. Its type is defined by the IfcEventType. It may have defined entry, working and exit conditions that have to be fulfilled before entering, during running or before leaving an event respectively.
    /// </remarks>
    public partial class IfcEventType : IfcTypeProcess
    {
        /// <summary>
        /// Instance attribute getter/setter IfcEventType.PredefinedType : IfcEventTypeEnum. This instance attribute is mandatory (1..1).
        /// 
        /// IAI Description: A set of predefined event types including standard events,  and a type for user defined event that can be further allocated by attribute  UserDefinedType.
        /// </summary>
        public IfcEventTypeEnum PredefinedType
        {
            // A stored string is accepted only if it is non-empty and exactly matches a member
            // name. A value already held as the enum passes through unchanged. Anything else,
            // including a missing attribute, falls back to ENDEVENT, so callers cannot tell
            // "unset" from ENDEVENT.
            get
            {
                object attr = Attributes["PredefinedType"];
                
                // Enum.IsDefined with a string compares member names case-sensitively, so
                // Enum.Parse below cannot fail on this path.
                if (attr is string && !string.IsNullOrEmpty((string)attr) && Enum.IsDefined(typeof(IfcEventTypeEnum), attr))
                {
                    return (IfcEventTypeEnum)Enum.Parse(typeof(IfcEventTypeEnum), (string)attr);
                }
                // Covers values put into Attributes by the setter before any write-back turns them
                // into text.
                if (attr is IfcEventTypeEnum)
                {
                    return (IfcEventTypeEnum)attr;
                }

                // This is a fallback for a missing or unrecognised value, not proof that the
                // stored text says ENDEVENT.
                return IfcEventTypeEnum.ENDEVENT;
            }

            set
            {
                this.SetAttribute<IfcEventTypeEnum>("PredefinedType", value);
            }
        }

        /// <summary>
        /// Instance attribute getter/setter IfcEventType.EventTriggerType : IfcEventTriggerTypeEnum. This instance attribute is mandatory (1..1).
        /// 
        /// IAI Description: Specification of the trigger condition for the related event, used to define the type or categorized for the type definition, if not given by ventTriggerTimeDuration.
        /// </summary>
        public IfcEventTriggerTypeEnum EventTriggerType
        {
            // Same rules as PredefinedType. Missing, empty or unknown names read as EVENTCOMPLEX.
            get
            {
                object attr = Attributes["EventTriggerType"];
                
                if (attr is string && !string.IsNullOrEmpty((string)attr) && Enum.IsDefined(typeof(IfcEventTriggerTypeEnum), attr))
                {
                    return (IfcEventTriggerTypeEnum)Enum.Parse(typeof(IfcEventTriggerTypeEnum), (string)attr);
                }
                if (attr is IfcEventTriggerTypeEnum)
                {
                    return (IfcEventTriggerTypeEnum)attr;
                }

                // This is a fallback value, so EVENTCOMPLEX here may mean "not set".
                return IfcEventTriggerTypeEnum.EVENTCOMPLEX;
            }

            set
            {
                this.SetAttribute<IfcEventTriggerTypeEnum>("EventTriggerType", value);
            }
        }

        /// <summary>
        /// Instance attribute getter/setter IfcEventType.UserDefinedEventTriggerType : IfcLabel. This instance attribute is optional (0..1).
        /// 
        /// IAI Description: Additional user defined specification of an trigger condition, provided in case the value for attribute Event Trigger Type is "USERDEFINED".
        /// </summary>
        public IfcLabel UserDefinedEventTriggerType
        {
            // A null attribute stays null through the string cast. A stored value that is not a
            // string makes the cast throw.
            get
            {
                return (IfcLabel)(string)Attributes["UserDefinedEventTriggerType"];
            }

            set
            {
                this.SetAttribute<string>("UserDefinedEventTriggerType", (string)value);
            }
        }

        public IfcEventType()
            : base()
        {
        }
    }
}
