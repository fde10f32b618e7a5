/*
 * Base for building elements: a Tag attribute plus twelve read-only inverse relationship
 * collections. LoadValues fills each collection field from an optional id column of a DataRow,
 * after the base class has loaded its own columns, by passing the id and false to ObjectStore.Get.
 * Each getter calls EnsureLoaded, returns null when its field was never filled, and otherwise
 * returns what ObjectStore.Get gives for the held aggregate. Only LoadValues assigns these private
 * fields, which is why none of the collections has a setter.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses {
    public abstract class IfcElement : IfcProduct, IfcInterferenceSelect, ISelectClass, IInstance, IfcStructuralActivityAssignmentSelect {
        public IfcIdentifier Tag
        {
            // The value is cast to string before the conversion, so a non-string attribute throws
            // InvalidCastException, while null is passed on to the IfcIdentifier conversion.
            get {  return (IfcIdentifier) (string)Attributes["Tag"]; }
            // Only the string form is stored, produced by the explicit conversion from
            // IfcIdentifier.
            set { SetAttribute<string>("Tag", (string) value); }
        }
        /// <summary>
        /// Set only in LoadValues from the FillsVoids column; null means that column was absent or
        /// held no id.
        /// </summary>
        private Aggregate<IfcRelFillsElement> invAggFillsVoids;
        public Aggregate<Ifc.Base.IfcClasses.IfcRelFillsElement> FillsVoids { 
            get {
                // Called before the field is read; the field itself only changes in LoadValues.
                EnsureLoaded();
                // A null field means no relationship aggregate was recorded, and callers get null
                // rather than an empty collection.
                if (invAggFillsVoids == null)
                    return null;
                // The held aggregate is handed to ObjectStore.Get, and its result, not the field
                // itself, is returned.
                return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcRelFillsElement>>(invAggFillsVoids);
            }
        }
        /// <summary>
        /// ConnectedTo and ConnectedFrom share the IfcRelConnectsElements type but come from
        /// separate columns, so the two directions are kept apart.
        /// </summary>
        private Aggregate<IfcRelConnectsElements> invAggConnectedTo;
        public Aggregate<Ifc.Base.IfcClasses.IfcRelConnectsElements> ConnectedTo { 
            get {
                EnsureLoaded();
                if (invAggConnectedTo == null)
                    return null;
                return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcRelConnectsElements>>(invAggConnectedTo);
            }
        }
        /// <summary>
        /// IsInterferedByElements and InterferesElements likewise both hold
        /// IfcRelInterferesElements and differ only by their source column.
        /// </summary>
        private Aggregate<IfcRelInterferesElements> invAggIsInterferedByElements;
        public Aggregate<Ifc.Base.IfcClasses.IfcRelInterferesElements> IsInterferedByElements { 
            get {
                EnsureLoaded();
                if (invAggIsInterferedByElements == null)
                    return null;
                return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcRelInterferesElements>>(invAggIsInterferedByElements);
            }
        }
        private Aggregate<IfcRelInterferesElements> invAggInterferesElements;
        public Aggregate<Ifc.Base.IfcClasses.IfcRelInterferesElements> InterferesElements { 
            get {
                EnsureLoaded();
                if (invAggInterferesElements == null)
                    return null;
                return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcRelInterferesElements>>(invAggInterferesElements);
            }
        }
        private Aggregate<IfcRelProjectsElement> invAggHasProjections;
        public Aggregate<Ifc.Base.IfcClasses.IfcRelProjectsElement> HasProjections { 
            get {
                EnsureLoaded();
                if (invAggHasProjections == null)
                    return null;
                return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcRelProjectsElement>>(invAggHasProjections);
            }
        }
        private Aggregate<IfcRelVoidsElement> invAggHasOpenings;
        public Aggregate<Ifc.Base.IfcClasses.IfcRelVoidsElement> HasOpenings { 
            get {
                EnsureLoaded();
                if (invAggHasOpenings == null)
                    return null;
                return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcRelVoidsElement>>(invAggHasOpenings);
            }
        }
        private Aggregate<IfcRelConnectsWithRealizingElements> invAggIsConnectionRealization;
        public Aggregate<Ifc.Base.IfcClasses.IfcRelConnectsWithRealizingElements> IsConnectionRealization { 
            get {
                EnsureLoaded();
                if (invAggIsConnectionRealization == null)
                    return null;
                return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcRelConnectsWithRealizingElements>>(invAggIsConnectionRealization);
            }
        }
        private Aggregate<IfcRelSpaceBoundary> invAggProvidesBoundaries;
        public Aggregate<Ifc.Base.IfcClasses.IfcRelSpaceBoundary> ProvidesBoundaries { 
            get {
                EnsureLoaded();
                if (invAggProvidesBoundaries == null)
                    return null;
                return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcRelSpaceBoundary>>(invAggProvidesBoundaries);
            }
        }
        private Aggregate<IfcRelConnectsElements> invAggConnectedFrom;
        public Aggregate<Ifc.Base.IfcClasses.IfcRelConnectsElements> ConnectedFrom { 
            get {
                EnsureLoaded();
                if (invAggConnectedFrom == null)
                    return null;
                return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcRelConnectsElements>>(invAggConnectedFrom);
            }
        }
        private Aggregate<IfcRelContainedInSpatialStructure> invAggContainedInStructure;
        public Aggregate<Ifc.Base.IfcClasses.IfcRelContainedInSpatialStructure> ContainedInStructure { 
            get {
                EnsureLoaded();
                if (invAggContainedInStructure == null)
                    return null;
                return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcRelContainedInSpatialStructure>>(invAggContainedInStructure);
            }
        }
        private Aggregate<IfcRelCoversBldgElements> invAggHasCoverings;
        public Aggregate<Ifc.Base.IfcClasses.IfcRelCoversBldgElements> HasCoverings { 
            get {
                EnsureLoaded();
                if (invAggHasCoverings == null)
                    return null;
                return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcRelCoversBldgElements>>(invAggHasCoverings);
            }
        }
        private Aggregate<IfcRelAdheresToElement> invAggHasSurfaceFeatures;
        public Aggregate<Ifc.Base.IfcClasses.IfcRelAdheresToElement> HasSurfaceFeatures { 
            get {
                EnsureLoaded();
                if (invAggHasSurfaceFeatures == null)
                    return null;
                return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcRelAdheresToElement>>(invAggHasSurfaceFeatures);
            }
        }

        /// <summary>
        /// Reads this level's inverse aggregate ids from the row; each column is optional, and each
        /// is handled with the same reset, probe and fetch sequence.
        /// </summary>
        protected override void LoadValues(DataRow row) {
            // The base call runs first so inherited attributes and references are loaded whatever
            // happens below.
            base.LoadValues(row);
            // Probing the column set avoids the ArgumentException that Field would raise when a
            // table lacks an inverse column.
            DataColumnCollection cols = row.Table.Columns;
            long? id;
            // Reset before every column; without it a missing later column would reuse the
            // previous column's id, e.g. a FillsVoids id of 42 would also become ConnectedTo when
            // that column is absent.
            id = null;
            if (cols.Contains("FillsVoids"))
                id = row.Field<long?>("FillsVoids");
            // When no id is found the field is not cleared, so a value from an earlier load is
            // kept.
            if (id != null)
                this.invAggFillsVoids = ObjectStore.Get<Aggregate<IfcRelFillsElement>>((long)id, false);
            id = null;
            if (cols.Contains("ConnectedTo"))
                id = row.Field<long?>("ConnectedTo");
            if (id != null)
                this.invAggConnectedTo = ObjectStore.Get<Aggregate<IfcRelConnectsElements>>((long)id, false);
            id = null;
            if (cols.Contains("IsInterferedByElements"))
                id = row.Field<long?>("IsInterferedByElements");
            if (id != null)
                this.invAggIsInterferedByElements = ObjectStore.Get<Aggregate<IfcRelInterferesElements>>((long)id, false);
            id = null;
            if (cols.Contains("InterferesElements"))
                id = row.Field<long?>("InterferesElements");
            if (id != null)
                this.invAggInterferesElements = ObjectStore.Get<Aggregate<IfcRelInterferesElements>>((long)id, false);
            id = null;
            if (cols.Contains("HasProjections"))
                id = row.Field<long?>("HasProjections");
            if (id != null)
                this.invAggHasProjections = ObjectStore.Get<Aggregate<IfcRelProjectsElement>>((long)id, false);
            id = null;
            if (cols.Contains("HasOpenings"))
                id = row.Field<long?>("HasOpenings");
            if (id != null)
                this.invAggHasOpenings = ObjectStore.Get<Aggregate<IfcRelVoidsElement>>((long)id, false);
            id = null;
            if (cols.Contains("IsConnectionRealization"))
                id = row.Field<long?>("IsConnectionRealization");
            if (id != null)
                this.invAggIsConnectionRealization = ObjectStore.Get<Aggregate<IfcRelConnectsWithRealizingElements>>((long)id, false);
            id = null;
            if (cols.Contains("ProvidesBoundaries"))
                id = row.Field<long?>("ProvidesBoundaries");
            if (id != null)
                this.invAggProvidesBoundaries = ObjectStore.Get<Aggregate<IfcRelSpaceBoundary>>((long)id, false);
            id = null;
            if (cols.Contains("ConnectedFrom"))
                id = row.Field<long?>("ConnectedFrom");
            if (id != null)
                this.invAggConnectedFrom = ObjectStore.Get<Aggregate<IfcRelConnectsElements>>((long)id, false);
            id = null;
            // ContainedInStructure follows the same pattern; the order of these blocks does not
            // matter since each writes only its own field.
            if (cols.Contains("ContainedInStructure"))
                id = row.Field<long?>("ContainedInStructure");
            if (id != null)
                this.invAggContainedInStructure = ObjectStore.Get<Aggregate<IfcRelContainedInSpatialStructure>>((long)id, false);
            id = null;
            if (cols.Contains("HasCoverings"))
                id = row.Field<long?>("HasCoverings");
            if (id != null)
                this.invAggHasCoverings = ObjectStore.Get<Aggregate<IfcRelCoversBldgElements>>((long)id, false);
            id = null;
            if (cols.Contains("HasSurfaceFeatures"))
                id = row.Field<long?>("HasSurfaceFeatures");
            // HasSurfaceFeatures is the last column read; a new inverse needs its own field,
            // getter and block here.
            if (id != null)
                this.invAggHasSurfaceFeatures = ObjectStore.Get<Aggregate<IfcRelAdheresToElement>>((long)id, false);
        }
    }
}
