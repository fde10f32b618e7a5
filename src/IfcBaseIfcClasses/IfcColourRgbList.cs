using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// A list of colours, each one defined as an RGB triple.This class is inconsistent with IfcRgbColour because it does not include a name.
    /// </para>
    /// <dl>
    /// <dt>ColourList</dt>
    /// <dd>
    /// <p>
    /// List of RGB triple colours. IfcColourRgb is inadequate because it does not include a colour name and is too heavily encoded to be treated as a simple list.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcColourRgbList : IfcPresentationItem
    {
        /// <summary>
        /// A flat aggregate of ratios, with no triple structure in the code, so grouping into red,
        /// green and blue is up to the caller. Six values would make two colours.
        /// </summary>
        private Aggregate<IfcNormalisedRatioMeasure> aggColourList;
        /// <summary>
        /// List of RGB triple colours. IfcColourRgb is inadequate because it does not include a colour name and is too heavily encoded to be treated as a simple list.
        /// </summary>
        public Aggregate<IfcNormalisedRatioMeasure> ColourList
        {
            get
            {
                // Loads before reading the cached handle.
                EnsureLoaded();
                if (aggColourList == null) return null;
                return ObjectStore.Get<Aggregate<IfcNormalisedRatioMeasure>>(aggColourList);
            }
            set
            {
                // Writes to the store first, then caches the value the caller passed.
                ObjectStore.SetAggregateAttribute<IfcNormalisedRatioMeasure>(this,"ColourList",value);
                aggColourList = value;
            }
        }

        /// <summary>
        /// Restores the list handle from its row id.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols=row.Table.Columns;
            long? ColourList_val=null;
            // A missing column is treated as no list.
            if(cols.Contains("ColourList")){
                ColourList_val=row.Field<long?>("ColourList");
            }
            if(ColourList_val.HasValue){
                aggColourList=ObjectStore.Get<Aggregate<IfcNormalisedRatioMeasure>>(ColourList_val.Value);
            }
        }
    }

}
