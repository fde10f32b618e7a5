/*
 * A solid built from one tree root expression, a select-typed reference. LoadValues stores it as
 * an Unknown wrapping the row's id, and the getter resolves it through the untyped
 * ObjectStore.Get.
 */
using System;
using System.Data;
using System.Linq;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcCsgSolid : IfcSolidModel
    {
        #region Fields
        private IInstance refTreeRootExpression;
        #endregion

        #region Properties
        
        public IfcCsgSelect TreeRootExpression
        {
            get
            {
                EnsureLoaded();
                // The result of the untyped Get is cast through object to the select interface;
                // the setter likewise casts the value through object to Instance for the store.
                return refTreeRootExpression == null ? (IfcCsgSelect)null : (IfcCsgSelect)(object)ObjectStore.Get(refTreeRootExpression); 
            }
            set
            {
                ObjectStore.SetInstanceAttribute(this, "TreeRootExpression", (Instance)(object)value);
                refTreeRootExpression = value; 
            }
        }
        #endregion

        #region Methods
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? value;
            value = null;
            if (columns.Contains("TreeRootExpression"))
            { value = row.Field<long?>("TreeRootExpression"); } 
            if (value.HasValue) refTreeRootExpression = new Unknown(value.Value);
        }
        #endregion
    }
}
