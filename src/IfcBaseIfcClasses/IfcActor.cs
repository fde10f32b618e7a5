/*
 * Wraps an actor whose TheActor reference and IsActingUpon aggregate are loaded from a DataRow as
 * ids. The getters then resolve those ids through ObjectStore each time they run.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcActor : IfcObject
    {
        // Inverse instances
        private IInstance refTheActor;

        /// <summary>
        /// Only LoadValues assigns this field, and there is no setter. It stays null unless the row
        /// held a non-null IsActingUpon column.
        /// </summary>
        private Aggregate<IfcRelAssignsToActor> invAggIsActingUpon;

        public IfcActorSelect TheActor
        {
            get
            {
                EnsureLoaded();
                if (refTheActor == null)
                    return null;
                return ((IfcActorSelect)(ObjectStore.Get(refTheActor)));
            }
            set
            {
                // The store is updated before the cached reference. A value that isn't an Instance
                // throws on the cast and leaves refTheActor unchanged.
                ObjectStore.SetInstanceAttribute(this, "TheActor", (Instance)value);
                refTheActor = value;
            }
        }

        public Aggregate<IfcRelAssignsToActor> IsActingUpon
        {
            get
            {
                EnsureLoaded();
                if (invAggIsActingUpon == null)
                    return null;
                return (ObjectStore.Get<Aggregate<IfcRelAssignsToActor>>(invAggIsActingUpon));
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;
            #region Inverse Attributes
            System.Nullable<long> refId;
            refId = default(System.Nullable<long>);
            // The Contains test guards Field, which throws when the column is absent. A DBNull
            // cell reads as a null long and leaves the reference unset.
            if (cols.Contains("TheActor"))
                refId = row.Field<System.Nullable<long>>("TheActor");
            if (refId.HasValue)
            {
                this.refTheActor = new Unknown(refId.Value);
            }
            refId = default(System.Nullable<long>);
            if (cols.Contains("IsActingUpon"))
                refId = row.Field<System.Nullable<long>>("IsActingUpon");
            if (refId.HasValue)
            {
                this.invAggIsActingUpon = ObjectStore.Get<Aggregate<IfcRelAssignsToActor>>(refId.Value, false);
            }
            #endregion
        }

    }
}
