/*
 * Describes a reference by type identifier, attribute identifier, instance name, list positions
 * and an optional nested IfcReference. It can also stand in for several select interfaces. The
 * string attributes sit in the inherited attribute map. ListPositions and InnerReference are
 * cached in fields that LoadValues fills from row ids through ObjectStore, and they are resolved
 * through ObjectStore on each read.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcReference : Instance, IfcAppliedValueSelect, ISelectClass, IInstance, IfcMetricValueSelect
    {
        private Aggregate<IfcInteger> aggListPositions;
        /// <summary>
        /// The field has the class's own type, so references can chain, with each InnerReference
        /// carrying its own. The chain is read one level at a time.
        /// </summary>
        private IfcReference refInnerReference;

        public IfcIdentifier TypeIdentifier {
            get
            {
                // A stored non-string value makes the string cast throw InvalidCastException. A
                // null value passes on to the IfcIdentifier conversion.
                return (IfcIdentifier)(string)Attributes["TypeIdentifier"];
            }
            set
            {
                this.SetAttribute<string>("TypeIdentifier", (string)value);
            }
        }
        public IfcIdentifier AttributeIdentifier {
            get
            {
                return (IfcIdentifier)(string)Attributes["AttributeIdentifier"];
            }
            set
            {
                this.SetAttribute<string>("AttributeIdentifier", (string)value);
            }
        }
        public IfcLabel InstanceName {
            get
            {
                return (IfcLabel)(string)Attributes["InstanceName"];
            }
            set
            {
                this.SetAttribute<string>("InstanceName", (string)value);
            }
        }

        public Aggregate<IfcInteger> ListPositions
        {
            get
            {
              EnsureLoaded();
              if(this.aggListPositions == null) return null;
              return ObjectStore.Get<Aggregate<IfcInteger>>(this.aggListPositions);
            }
            set
            {
                ObjectStore.SetAggregateAttribute<IfcInteger>(this, "ListPositions", value);
                this.aggListPositions = value;
            }
        }
        public IfcReference InnerReference
        {
            get
            {
              EnsureLoaded();
              if(this.refInnerReference == null) return null;
              // EnsureLoaded runs first. A null field then short-circuits to null, and anything
              // else is passed through ObjectStore.Get.
              return ObjectStore.Get<IfcReference>(this.refInnerReference);
            }
            set
            {
                // The assigned object itself is cached, unlike the Unknown wrapper in
                // IfcRectangularTrimmedSurface. Assigning null therefore makes the next read
                // return null without calling ObjectStore.
                ObjectStore.SetInstanceAttribute<IfcReference>(this, "InnerReference", value);
                this.refInnerReference = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            DataColumnCollection attrs = (DataColumnCollection)row.Table.Columns;
            long? ListPositions = null;
            if (attrs.Contains("ListPositions")) ListPositions = row.Field<long?>("ListPositions");
            if (ListPositions.HasValue) this.aggListPositions = ObjectStore.Get<Aggregate<IfcInteger>>((long)ListPositions, false);
            long? InnerReference = null;
            if (attrs.Contains("InnerReference")) InnerReference = row.Field<long?>("InnerReference");
            // The row id is resolved to an IfcReference at load time. For example, 88 caches
            // ObjectStore.Get<IfcReference>(88, false).
            if (InnerReference.HasValue) this.refInnerReference = ObjectStore.Get<IfcReference>((long)InnerReference, false);
         }
    }
}
