/*
 * Abstract type object that can serve as an IfcProcessSelect, adding three text attributes and a
 * read-only OperatesOn aggregate. The text attributes go straight to the attribute store as
 * strings. OperatesOn is resolved from its row id during LoadValues.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    public abstract class IfcTypeProcess : IfcTypeObject, IfcProcessSelect
    {
        
        #region Attributes

        private Aggregate<IfcRelAssignsToProcess> invAggOperatesOn;

        public IfcIdentifier Identification { get { return (IfcIdentifier)(string)Attributes["Identification"]; } set { SetAttribute("Identification", (string)value); } }

        public IfcText LongDescription { get { return (IfcText)(string)Attributes["LongDescription"]; } set { SetAttribute("LongDescription", (string)value); } }

        public IfcLabel ProcessType { get { return (IfcLabel)(string)Attributes["ProcessType"]; } set { SetAttribute("ProcessType", (string)value); } }
        
        /// <summary>
        /// Read-only: only LoadValues sets the backing field, so this stays null unless a loaded
        /// row held an OperatesOn id.
        /// </summary>
        public Aggregate<IfcRelAssignsToProcess> OperatesOn { get { EnsureLoaded(); if (invAggOperatesOn == null) return null; return ObjectStore.Get<Aggregate<IfcRelAssignsToProcess>>(invAggOperatesOn); } }

        #endregion


        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            var cols = row.Table.Columns;

            #region Attributes
            
            long? OperatesOn = null;
            if (cols.Contains("OperatesOn")) OperatesOn = row.Field<long?>("OperatesOn");
            if (OperatesOn.HasValue) invAggOperatesOn = ObjectStore.Get<Aggregate<IfcRelAssignsToProcess>>(OperatesOn.Value);
            #endregion

        }
    }

}
